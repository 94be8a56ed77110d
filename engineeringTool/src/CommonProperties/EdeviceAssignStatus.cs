namespace engineeringTool.CommonProperties
{
    /// <summary>
    /// Status of an object assigned to a device container: 1 is active, as the isActive column and
    /// TreeViewData.status keep it.
    /// </summary>
    public enum EdeviceAssignStatus
    {
        EDEVICE_ASSIGNED = 1
    }
}
