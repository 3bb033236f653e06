/*
 * Looks up a String for a DomainName through its single method, GetDC.
 */
using System;

namespace BriteLix.Tools
{
    public interface IDomainToDCMap
    {
        String GetDC(DomainName domain);
    }
}
