using System.Collections;
using System.Web;
using System.Web.Caching;

namespace RALRAVIA.DataAccess
{
    public class DataCache
    {
        /// <summary>
        /// Returns null when the key is absent or has expired.
        /// </summary>
        public static object GetCache(string CacheKey)
        {
            Cache objCache = HttpRuntime.Cache;
            return objCache[CacheKey];
        }
        public static void SetCache(string CacheKey, object objObject)
        {
            Cache objCache = HttpRuntime.Cache;
            // Insert replaces any existing entry and sets no expiration.
            objCache.Insert(CacheKey, objObject);
        }
        public static void SetCache(string CacheKey, object objObject, System.DateTime absoluteExpiration, System.TimeSpan slidingExpiration)
        {
            Cache objCache = HttpRuntime.Cache;
            // Pass Cache.NoSlidingExpiration (TimeSpan.Zero) when an absolute time is given; the
            // cache rejects both together.
            objCache.Insert(CacheKey, objObject, null, absoluteExpiration, slidingExpiration);
        }

        public static void Remove(string CacheKey)
        {
            Cache objCache = HttpRuntime.Cache;
            objCache.Remove(CacheKey);
        }

        /// <summary>
        /// 清空所有缓存
        /// </summary>
        public static void RemoveAll()
        {
            Cache cache = HttpRuntime.Cache;
            // Keys are copied first because removing entries during enumeration is not allowed.
            IDictionaryEnumerator CacheEnum = cache.GetEnumerator();
            ArrayList al = new ArrayList();
            while (CacheEnum.MoveNext())
            {
                al.Add(CacheEnum.Key);
            }
            foreach (string key in al)
            {
                cache.Remove(key);
            }
        }
    }
}
