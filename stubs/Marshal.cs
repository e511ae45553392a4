// Stand-in for the COM class registry, which neither Mono nor .NET on Linux has: it finds the
// class of this assembly that carries the given class id. It lies in the global namespace, so
// a caller's Marshal.GetTypeFromCLSID binds here before System.Runtime.InteropServices.Marshal.
using System;
using System.Linq;
using System.Runtime.InteropServices;

public static class Marshal
{
    public static Type GetTypeFromCLSID(Guid clsid)
    {
        return typeof(Marshal).Assembly.GetTypes()
            .FirstOrDefault(t => Attribute.IsDefined(t, typeof(GuidAttribute)) && t.GUID == clsid);
    }
}
