/*
 * Wraps a sync-done notification carried as a three-element object array. GetObjectTable packs a
 * sync code, a group code and a sync id in that order, and FromObjectTable reads the same
 * positions back into a read-only instance.
 */
using System;
using System.Xml.Serialization;

namespace JobLib.DataMessages
{
    public class SynchroDoneMessage
    {
        public const string Category = "SYN_DONE";

        byte _syncCode;
        public byte SyncCode
        {
            get
            {
                return _syncCode;
            }
        }

        byte _grpCode;
        public byte GroupCode
        {
            get
            {
                return _grpCode;
            }
        }

        int _syncId;
        public int SyncId
        {
            get
            {
                return _syncId;
            }
        }
		
		private SynchroDoneMessage() 
		{
		}

        public static SynchroDoneMessage FromObjectTable(object[] data)
        {
			// Each cast unboxes by position, so elements 0 and 1 must be boxed bytes and element 2
			// a boxed int; a boxed int in a byte slot throws InvalidCastException.
			return new SynchroDoneMessage() {_syncCode = (byte) data[0], _grpCode=(byte) data[1], _syncId = (int) data[2]};
        }

        public static object[] GetObjectTable(byte syncCode, 
                                               byte grpCode, 
                                               int syncId)
        {
            return new Object[] {syncCode, grpCode, syncId};
        }
    }
}
