namespace SDK10kWrapper
{
    /// <summary>
    /// Numeric values are explicit, so they stay fixed even if members are reordered.
    /// </summary>
    public enum CameraMode
    {
        Online = 0,
        Offline = 1,
    }
    public enum CameraSyncMode
    {
        None = 0,
        Master = 1,
        Slave = 2
    }
}
