/*
 * Pairs a group id with a group name; -1 and an empty name mark a group made with the
 * parameterless constructor and not yet filled in.
 */
namespace JobLib
{
    public class DeviceGroup
    {
        private int _groupId = -1;
        private string _name = string.Empty;

        public DeviceGroup() { }

	    public DeviceGroup(int groupId, string groupName)
	    {
		    _groupId = groupId;
		    _name = groupName;
	    }

        public int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value;}
        }

    }
}
