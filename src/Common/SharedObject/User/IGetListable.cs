namespace Common.SharedObject.User
{
    /// <summary>
    /// Person kind that is listed per series.
    /// </summary>
    public interface IGetListable
    {
    }
}
