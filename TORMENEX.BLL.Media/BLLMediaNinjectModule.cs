/*
 * Binds the encode-data processing provider to one pre-built encoder instance, so every resolution
 * of that provider type returns the same object.
 */
using Ninject.Modules;
using TORMENEX.BLL.Media;
using TORMENEX.Model;

namespace TORMENEX.BLL.Media
{
    public class BLLMediaNinjectModule : BLLNinjectModule
    {

        public override void Load()
        {
            Bind<Model.DomainModels.Abstract.ProcessingProvider<Model.Media.DomainModels.EncodeParts.EncodeData>>().ToConstant(new TORMENEX.Media.EncoderProvider()).InSingletonScope();            
        }
    }
}
