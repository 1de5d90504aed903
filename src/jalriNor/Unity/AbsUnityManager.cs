/*
 * Resolves objects from unity3d URIs for singleton managers. The first path segment picks the
 * source: a named object or component from GameObjectPool, or a new instance that ResManager
 * creates from the rest of the path. The string overloads of _Get only wrap their input in a
 * unity3d URI and pass it to the Uri overload. Static helpers build such URIs and split their path
 * and query string.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using jalriNor.Cs;
using jalriNor.Unity.Res;

namespace jalriNor.Unity
{
    /// <summary>
    /// URI管理器
    /// Scheme:
    /// Host:
    /// Path:
    /// Uri: unity3d:///GameManager/UIManager/UIPanel/
    /// </summary>
    public class AbsUnityManager<TInstance>:Singleton<TInstance> where TInstance :AbsUnityManager<TInstance>
    {
        public const string URI_SCHEME = "unity3d";

        public const string GAMEOBJECT = "GameObject";

        public const string COMPONENT = "Component";

        public const string RESOURCES_GO = "ResourcesGo";

        public const string RESOURCES_CP = "ResourcesCp";

        private static Dictionary<string, int> ud = null;

        /// <summary>
        /// 获取
        /// </summary>
        protected T _Get<T>(Uri uri) where T: class
        {
            // The scheme is compared in lower case; a null URI or any other scheme falls through
            // to return null.
            if (uri != null && URI_SCHEME.ToLower().Equals(uri.Scheme.ToLower()))
            {
                var paths = GetPaths(uri);

                //IUManager/FrontAdverSelectScene
                var rootPath = paths[0];

                switch (rootPath)
                {
                    // 子父关系GameObject
                    // unity3d:///GameObject/_GameObjectPool/_UiManager
                    case GAMEOBJECT:
                        {
                            return GameObjectPool.Instance.Find(paths[paths.Length - 1]) as T;
                        }
                    // 子父关系GameObject
                    // unity3d:///Component/_GameObjectPool/_UiManager
                    case COMPONENT:
                        {
                            // Also uses only the last segment, passing typeof(T) as the component
                            // type to find.
                            return GameObjectPool.Instance.FindComponent(paths[paths.Length - 1], typeof(T)) as T;
                        }
                    // 经实例化生成的Gameobject
                    // unity3d:///ResourcesGo/UI/MainCity/MainCityLayer
                    case RESOURCES_GO:
                        {
                            // Adding 12 skips the 11 characters of ResourcesGo plus the slash
                            // after it, so /ResourcesGo/UI/MainCity/MainCityLayer becomes
                            // UI/MainCity/MainCityLayer.
                            var str = uri.AbsolutePath.Substring(uri.AbsolutePath.IndexOf(RESOURCES_GO) + 12);
                            return ResManager.Instantiate(str)as T;
                        }
                    // 经实例化生成的Component
                    // unity3d:///ResourcesCp/UI/MainCity/TopInfoDisplayer
                    case RESOURCES_CP:
                        {
                            // ResourcesCp is also 11 characters, so the same offset of 12 leaves,
                            // for example, UI/MainCity/TopInfoDisplayer.
                            var str = uri.AbsolutePath.Substring(uri.AbsolutePath.IndexOf(RESOURCES_CP) + 12);
                            return ResManager.InstantiateComponent(str, typeof(T)) as T;
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// 路径
        /// </summary>
        protected T _Get<T>(string path) where T :class
        {
            return _Get<T>(new Uri("unity3d://" + "/" + path));
        }

        /// <summary>
        /// 路径
        /// </summary>
        protected T _Get<T>(string rootPath,string path) where T : class
        {
            // rootPath becomes the first segment and therefore selects the switch case, e.g.
            // ResourcesGo with UI/MainCity/MainCityLayer.
            return _Get<T>(new Uri("unity3d:///" + rootPath+"/"+path));
        }

        #region 创建Uri
        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Uri NewUri(string path)
        {
            return  new Uri("unity3d:///"+path);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Uri NewUri(string rootPath,string path)
        {
            return new Uri("unity3d:///" + rootPath + "/" + path);
        }
        #endregion

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <returns></returns>
        public static NameValueCollection GetParams(Uri uri)
        {
            // Uri.Query includes the leading question mark, which the string overload strips.
            return GetParams(uri.Query);
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <returns></returns>
        public static NameValueCollection GetParams(string query)
        {
            NameValueCollection parameters = new NameValueCollection();

            if (!string.IsNullOrEmpty(query))
            {
                if (query.StartsWith("?"))
                {
                    query = query.Substring(1);
                }

                // For a=1&b=2 this adds a→1 and b→2; a repeated key is added again, and
                // NameValueCollection keeps both values under it.
                var pairs = query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 0; i < pairs.Length; i++)
                {
                    var keyValue = pairs[i].Split('=');
                    // A key without an equals sign gets an empty value; with k=a=b only a is
                    // stored for k.
                    parameters.Add(keyValue[0], keyValue.Length > 1 ? keyValue[1] : string.Empty);
                }
            }

            return parameters;
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <returns></returns>
        public static string[] GetPaths(Uri uri)
        {
            return GetPaths(uri.AbsolutePath);
        }

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <returns></returns>
        public static string[] GetPaths(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (path.StartsWith("/"))
                {
                    // Only one leading slash is removed, and a trailing slash leaves an empty last
                    // segment, e.g. /UI/Panel/ gives [UI, Panel, ""].
                    path = path.Substring(1);
                }
                return path.Split('/');
            }
            return null;
        }

        /// <summary>
        /// 获取文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetRootPath(Uri uri)
        {
            return GetRootPath(uri.AbsolutePath);
        }

        /// <summary>
        /// 获取文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetRootPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (path.StartsWith("/"))
                {
                    path = path.Substring(1);
                }
                // Trims the path the same way as GetPaths but returns only the first segment, e.g.
                // /ResourcesGo/UI/Panel gives ResourcesGo.
                return path.Split('/')[0];
            }
            return null;
        }
    }
}
