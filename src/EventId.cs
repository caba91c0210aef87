/*
 * Events fired into a customer's current state through Fsm.FireEvent.
 */
namespace Framework
{
    public enum EventId
    {
        RefreshCustomView,
        ClickQueue,
        GererateRandomCustomer,
        UpgradeSlide
    }
}
