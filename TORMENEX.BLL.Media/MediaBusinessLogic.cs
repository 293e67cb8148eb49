/*
 * Abstract base for media logic that hands an optional Ninject module to the base class, then
 * resolves the encode-data provider while constructing.
 */
using Ninject;
using Ninject.Modules;
using TORMENEX.BLL;

namespace TORMENEX.BLL.Media
{
    public abstract class MediaBusinessLogic : BaseBusinessLogic
    {
        public MediaBusinessLogic()
            : this(null)
        {  
        }

        public MediaBusinessLogic(NinjectModule module)
            : base(module)
        {
            // The resolved provider is discarded, so this call only triggers resolution.
            GetKernel(module).Get<Model.DomainModels.Abstract.ProcessingProvider<TORMENEX.Model.Media.DomainModels.EncodeParts.EncodeData>>();
        }
    }
}
