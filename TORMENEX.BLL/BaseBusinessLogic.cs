namespace TORMENEX.BLL
{
    using global::TORMENEX.DAL.Abstract;
    using Ninject;
    using System.Threading;
    using global::TORMENEX.Common;
    using Ninject.Modules;

    public abstract class BaseBusinessLogic
    {
        protected abstract void AppHeart_Heartbeat(CancellationToken cancellationToken);
        
        protected IDataStorage dataStorage { get; private set; }

        /// <summary>
        /// Passes a null module to GetKernel.
        /// </summary>
        public BaseBusinessLogic() : this(null) { }

        /// <summary>
        /// The derived class supplies the kernel; the data store is resolved once here, during
        /// construction.
        /// The heartbeat hook is joined to AppHeart there too.
        /// </summary>
        public BaseBusinessLogic(NinjectModule module)
        {
            IKernel kernel = GetKernel(module);           
            dataStorage = kernel.Get<IDataStorage>();
            AppHeart.Heartbeat += AppHeart_Heartbeat;
        }

        protected abstract IKernel GetKernel(NinjectModule module);
    }
}
