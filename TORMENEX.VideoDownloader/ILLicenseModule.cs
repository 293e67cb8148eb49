/// <summary>
/// An internal class with nothing but an empty constructor.
/// </summary>
internal class ILLicenseModule
{
    public ILLicenseModule()
    {
    }
}
