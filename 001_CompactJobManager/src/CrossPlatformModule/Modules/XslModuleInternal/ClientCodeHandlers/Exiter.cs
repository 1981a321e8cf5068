/*
 * Handles the page's 'Exiter' call by turning its payload into an XslModule exit. It reads the
 * 'forward' flag and, for each 'jobinfos' entry, a key name and value, stamping every job info
 * with the current time. Forward true means FWD and false means BACK, so this path never produces
 * CANCEL.
 */
using System;
using System.Collections.Generic;
using CompactJobManager;
using CrossPlatformModule.Utils.JsApi;
using CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers;
using JsonLib;
using TimeZoneHelper;

namespace CrossPlatformModule.Modules.XslModuleInternal.ClientCodeHandlers
{
    internal class Exiter: SyncClientCodeHandler
    {
        private readonly Action<XslModule.ExitReasonEnum, List<JobInfo>> _exit;

        public Exiter(Action<XslModule.ExitReasonEnum, List<JobInfo>> exit)
        {
            _exit = exit;
        }

        public override string Action
        {
            get { return "Exiter"; }
        }

        protected override IJSONConvertible HandleClientCodeCall(XmlObject arg)
        {
            var forward = (arg["forward"].AsBool);
            var jobInfos = new List<JobInfo>();
            foreach (XmlObject info in arg["jobinfos"].AsList)
            {
                jobInfos.Add(new JobInfo(info["keyname"].AsString, info["value"].AsString, TimeZoneHelper.TimeZoneHelper.DateTimeNow()));
            }
            _exit(forward ? XslModule.ExitReasonEnum.FWD : XslModule.ExitReasonEnum.BACK, jobInfos);
            return null;
        }
    }
}
