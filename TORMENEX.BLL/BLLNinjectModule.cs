/*
 * A Ninject module whose empty Load adds no bindings to a kernel.
 */
namespace TORMENEX.BLL
{
    using Ninject.Modules;

    public class BLLNinjectModule : NinjectModule
    {
        public override void Load()
        {
        }
    }
}
