namespace DalriNo
{
    /// <summary>
    /// A simple delegate with nothing
    /// </summary>
    public delegate void AfterStopDelegate();
}
