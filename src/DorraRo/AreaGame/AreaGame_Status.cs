/*
 * Five area game states, numbered 0 to 4 in this order.
 */
namespace DorraRo.AreaGame
{
    public enum AreaGame_Status
    {
        Waiting,
        Play,
        Stop,
        Settlement,
        End,
    }
}
