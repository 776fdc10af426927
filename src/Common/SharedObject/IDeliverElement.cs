namespace Common.SharedObject
{
    /// <summary>
    /// Element that can be delivered to a user.
    /// </summary>
    public interface IDeliverElement
    {
    }
}
