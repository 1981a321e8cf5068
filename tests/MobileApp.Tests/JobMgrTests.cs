using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CompactDatabaseManager;
using CompactJobManager;
using CompactUtilities;
using MobileProject;
using Xunit;

namespace MobileApp.Tests
{
    [Collection("ConnectionMgr")]
    public class JobMgrTests
    {
        [Fact]
        public void APlannedLoadJobGoesFromDriveThroughLoadingToDone()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jobmgr-" + Guid.NewGuid())).FullName;
            string dbFile = Path.Combine(dir, "mobile.db");
            // JobMgr stamps each step with the connection manager's CAN data, as in the app (InitConMgr runs first)
            LicenceMgrTests.ConnectionManager();
            DbHelper db = new DbHelper("Data Source=" + dbFile, "SQLITE", dbFile);
            // Job 101 of stubs/BackOffice/data.json, inserted by SynchroConfig.xml's job insertQuery
            db.ExecuteNonQuery("INSERT INTO job (job_id, job_cust_id, job_type, job_executed, job_cancelled, job_content, job_latitude, job_longitude, job_startdatetime, job_address_name, job_address_street, job_address_no, job_address_country, job_address_zip, job_address_city, job_status, job_index, job_to_sign) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                DBTools.GetParameterList(101, "ORD-101", "LOAD", 0, 0, "<JOB><WELRODEX_ADD_ON><BARCODES>4000001;4000002</BARCODES></WELRODEX_ADD_ON></JOB>", 50850300, 4351700,
                    new DateTime(2024, 5, 2, 7, 0, 0), "Main depot", "Rue de la Loi", "16", "BE", "1000", "Brussels", "TODO", 1, 0));
            XmlDocument config = new XmlDocument();
            config.Load(Utility.GetEmbeddedResourceStream("MobileCfg_prod.xml"));
            JobMgr jobMgr = JobMgr.GetJobMgr(db, "UNDEFINED", config.DocumentElement.GetElementsByTagName("jobManager")[0]);
            // The main form's side (MainFormBase.JobChanged): a planned job done leaves the planning in the database
            List<string> changes = new List<string>();
            jobMgr.JobChanged += (s, e) =>
            {
                changes.Add(e.Job.Type + " " + e.Job.CurrentPhase.Type + " " + e.Job.Status);
                if (e.Job.Status == JobBase.StatusCode.Done && e.Job.IsPlanned)
                {
                    db.JobDone(e.Job.Id, e.Job.Cancelled);
                }
            };

            jobMgr.InitPlannedJobs(false);
            JobBase job = jobMgr.PlannedJobs[0];
            Assert.Equal(101, job.Id);
            Assert.Equal(new[] { "DRIVE", "WAITLOADUNLOAD", "LOAD" }, job.Phases.Select(p => p.Type));
            Assert.True(jobMgr.StartUndefinedJob());

            // LaunchLoadJob, then ToNextPhase (No: wait first, then the activity), then FinishJob
            Assert.True(jobMgr.LaunchJob(job, job.GetDrivingPhaseTypeStr(), new JobCategory()));
            Assert.Same(job, jobMgr.CurrentJob);
            Assert.True(jobMgr.StartNextPhase(job.GetWaitingPhaseTypeStr()));
            Assert.Equal(PhaseBase.StatusCode.Done, job.Phases.GetPhase("DRIVE").Status);
            Assert.True(jobMgr.StartNextPhase(job.GetActivityPhaseTypeStr()));
            Assert.Equal(PhaseBase.StatusCode.Current, jobMgr.CurrentJob.CurrentPhase.Status);
            Assert.Empty(db.GetExecutedJobIdList(true));
            Assert.True(jobMgr.FinishCurrentJob());

            Assert.Equal(new[] { "UNDEFINED UNDEFINED Current", "UNDEFINED UNDEFINED Done", "LOAD DRIVE Current", "LOAD WAITLOADUNLOAD Current",
                "LOAD LOAD Current", "LOAD LOAD Done", "UNDEFINED UNDEFINED Current" }, changes);
            Assert.True(job.Executed);
            Assert.True(jobMgr.IsCurrentJobUndefined);
            Assert.Equal(new object[] { 101 }, db.GetExecutedJobIdList(true).ToArray());
            Assert.Empty(db.GetPlannedJobs(false));
        }
    }
}
