/*
 * Factory contract that builds an IView from a view name string.
 */
namespace TORMENEX.GUI.Abstract
{    
    public interface IViewsFactory
    {
        IView CreateView(string viewName);
    }
}
