/*
 * Two callback signatures: one receives a CEvent argument, the other takes none.
 */
namespace LormeVel.FLE
{
    public delegate void DataEventHandlerFunction(CEvent e);

    public delegate void EventHandlerFunction();
}
