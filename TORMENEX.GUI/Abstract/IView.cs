/*
 * View contract in which a view carries its view model and a settable height.
 */
namespace TORMENEX.GUI.Abstract
{
    public interface IView
    {
        IViewModel ViewModel { get; set; }


        double Height { get; set; }
    }
}
