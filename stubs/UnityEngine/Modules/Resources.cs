// Stand-in for UnityEngine's Resources: assets come from a registry the host fills
// (Register, stand-in-only); a missing path gives null. Loads complete at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            assets.TryGetValue(path, out Object asset);
            var request = new ResourceRequest { asset = type.IsInstanceOfType(asset) ? asset : null };
            request.Complete();
            return request;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
