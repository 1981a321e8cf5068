/*
 * Holds one checklist entry: a key, a three-way result and optional further information, with
 * SwitchState cycling the result each time it is toggled.
 */
namespace JobLib
{
    public class Check
    {
        private string _key;
        private CheckState _state;
        private FurtherCheckInfo _furtherInfo;

        public Check()
            : this(string.Empty, CheckState.NONE, null)
        {
        }

        public Check(string key, CheckState state = CheckState.NONE, FurtherCheckInfo info = null)
        {
            _key = key;
            _state = state;
            _furtherInfo = info;
        }

        /// <summary>
        /// Cycles NONE to OK to NOT_OK and back to OK, so three calls from NONE give OK, NOT_OK,
        /// OK. Leaving any state other than NONE or OK also drops the further info, so details
        /// recorded while the check was failed do not survive it becoming OK. Returns whether the
        /// new state is OK.
        /// </summary>
        public bool SwitchState()
        {
            if (_state == CheckState.NONE)
                _state = CheckState.OK;
            else if (_state == CheckState.OK)
                _state = CheckState.NOT_OK;
            else
            {
                _state = CheckState.OK;
                _furtherInfo = null;
            }

            return _state == CheckState.OK;
        }

        public string Key
        {
            get { return _key; }
        }

        public CheckState State
        {
            get { return _state; }
        }

        public FurtherCheckInfo FurtherInfo
        {
            get { return _furtherInfo; }
            set { _furtherInfo = value; }
        }
    }
}
