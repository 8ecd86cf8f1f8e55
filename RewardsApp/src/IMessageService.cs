/*
 * A contract for displaying a single text message.
 */
namespace RewardsApp
{
    public interface IMessageService
    {
        void ShowMessage(string message);
    }
}
