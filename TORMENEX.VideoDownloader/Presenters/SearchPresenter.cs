/*
 * A presenter that only passes the business logic and views factory to its base, adding no state
 * or behaviour.
 */
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.ViewModels;
using System.Windows;
using System.Windows.Forms;

namespace TORMENEX.VideoDownloader.Presenters
{
    public class SearchPresenter : BasePresenter
    {
        
        public SearchPresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
            : base(businessLogic, viewsFactory)
        {
        }
    }
}
