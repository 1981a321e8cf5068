/*
 * Holds one job category record: an id, a category text and a job type text, each readable and
 * writable through its property.
 */
namespace CompactJobManager
{
    public class JobCategory
    {
        /// <summary>
        /// Defaults mark an unset record, with id -1 and empty texts, and the parameterless
        /// constructor keeps them.
        /// </summary>
        private int _id = -1;
        private string _category = string.Empty;
        private string _jobType = string.Empty;


        public JobCategory()
        { }


        public JobCategory(int id, string category, string jobType)
        {
            _id = id;
            _category = category;
            _jobType = jobType;
        }


        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
        public string JobType
        {
            get { return _jobType; }
            set { _jobType = value; }
        }
    }
}
