/*
 * Models a creator as a person that also implements IGetListable.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject.User
{
    [Serializable]
    [DataContract]
    public class Creator : PersonBase, IGetListable
    {
    }
}
