/*
 * Declares writing plain and error messages, and clearing or closing the Eco tab.
 */
namespace Eco.Ide
{
    public interface IMessageService
    {
        void AddErrorMessage(string message);

        void AddMessage(string message);

        void ClearEcoTab();

        void CloseEcoTab();
    }
}
