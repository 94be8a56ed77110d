namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Drop targets in the device trees by node kind: a device (CONTROL_PANE / DEVICE), a
    /// category (LOG_ACTION_CONTROL_PANE), a group category (NETWORK_CONTROLLER_DEVICE, which
    /// refuses objects) and an object.
    /// </summary>
    public enum BsmTypes
    {
        CONTROL_PANE = 5,
        DEVICE = 5,
        LOG_ACTION_CONTROL_PANE = 6,
        OBJECT = 9,
        NETWORK_CONTROLLER_DEVICE = 15
    }

    /// <summary>
    /// deviceActionOn of the two device panels.
    /// </summary>
    public enum DevicePannelEnum
    {
        Melvobex = 1,
        Mivono = 2
    }
}
