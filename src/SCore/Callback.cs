/*
 * Parameterless and object-argument event handler delegate types.
 */
namespace SCore.Callback
{
    public delegate void EventHandler();

    public delegate void EventHandlerObject(object obj);
}
