using Ninject;
using TORMENEX.VideoDownloader.BLL;

namespace TORMENEX.VideoDownloader
{
    /// <summary>
    /// Holds the program's one kernel: the business logic's own, so there is one data store.
    /// </summary>
    public static class Connector
    {
        public static IKernel Kernel { get; private set; }

        /// <summary>
        /// Takes the business logic's kernel and loads the GUI's bindings into it.
        /// </summary>
        public static IKernel Connect(BusinessLogic businessLogic)
        {
            Kernel = businessLogic.Kernel;
            Kernel.Load(new GUINinjectModule(businessLogic));
            return Kernel;
        }
    }
}
