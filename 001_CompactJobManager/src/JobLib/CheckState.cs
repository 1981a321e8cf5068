/*
 * Three-way check result; OK is 0, so default(CheckState) is OK.
 */
using System.Windows.Forms;
using CompactLogManager;

using CompactGPSManager;

namespace JobLib
{
    public enum CheckState
    {
        OK,
        NOT_OK,
        NONE
    }

}
