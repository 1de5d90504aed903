/*
 * Holds two object-name string constants, each starting with an underscore.
 */
using System;
using Action = System.Action;

namespace jalriNor.UI
{
    public class UIUtils
    {
        public const string UI = "_UI";

        public const string GAMEOBJECTPOOL = "_GameObjectPool";

    }
}
