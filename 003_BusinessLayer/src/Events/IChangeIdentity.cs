/*
 * Lets any event expose a replacement identity through NewIdentity.
 */
using System;

namespace BusinessLayer.Events
{
    public interface IChangeIdentity
    {
        String NewIdentity { get; set; }
    }
}
