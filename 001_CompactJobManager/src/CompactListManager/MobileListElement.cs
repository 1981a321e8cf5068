 
/*
 * Holds one entry of a mobile list: ids, a code, a secondary code and several flags. Both ids
 * default to -1, and callers such as the presaved message lookup in the messenger treat an Id of
 * -1 as meaning no entry was found. A new instance starts with empty strings and false flags.
 * Param2 and HintCode can be set only through the seven-argument constructor. SecondaryCode can be
 * set only through its property.
 */
namespace CompactListManager
{
    public class MobileListElement
    {
        #region private members
        private int _id = -1;
        private int _groupId = -1;
        private string _code = string.Empty;
        private string _secondaryCode = string.Empty;
        private bool _needDescription = false;
        private bool _param1 = false;
        private bool _param2 = false;
        private string _hint_code = "";
        #endregion private members

        #region constructors
        public MobileListElement()
        {
        }
        /// <summary>
        /// Every field except SecondaryCode is filled here; SecondaryCode keeps its empty default
        /// until the property is set.
        /// </summary>
        public MobileListElement( int id, int groupdId, string code, bool needDescription, bool param1, bool param2, string hint_code )
        {
            _id = id;
            _groupId = groupdId;
            _code = code;
            _needDescription = needDescription;
            _param1 = param1;
            _param2 = param2;
            _hint_code = hint_code;
        }
        /// <summary>
        /// The group id stays -1 and the flags stay false, so the result looks like an element that
        /// belongs to no group.
        /// </summary>
        public MobileListElement( int id, string code )
        {
            _id = id;
            _code = code;
        }
        #endregion constructors



        #region public properties
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        public string SecondaryCode
        {
            get { return _secondaryCode; }
            set { _secondaryCode = value; }
        }

        public bool NeedDescription
        {
            get { return _needDescription; }
            set { _needDescription = value; }
        }
        public bool Param1
        {
            get { return _param1; }
            set { _param1 = value; }
        }
        public bool Param2
        {
            get { return _param2; }
        }

        public string HintCode
        {
            get { return _hint_code; }
        }

        #endregion public properties
    }
}
