/*
 * Lets a view model report an error text and whether any required fields are still unfilled.
 */
namespace TORMENEX.GUI.Abstract
{
    public interface IViewModelWithRequiredFields
    {
        string Error { get; }

        bool AreRequiredFieldsNotFilled { get; }
    }
}
