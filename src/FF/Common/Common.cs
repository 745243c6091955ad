/*
 * Holds small shared helpers: a lock-guarded ID counter kept per group name, and two plain records
 * for a point and a rectangle whose ToString writes them as Unity JSON through the ToJson
 * extension.
 */
using System.Collections.Generic;

namespace FF.Common
{
    public static class IDs
    {
        private static readonly Dictionary<string, int> mLastIDs = new Dictionary<string, int>();

        /// <summary>
        /// IDs count up from 1 in each group.
        /// </summary>
        public static int NewID(string group)
        {
            // The lock lets several threads draw IDs from one group at once without two of them
            // getting the same number.
            lock (mLastIDs)
            {
                // Get gives 0 for a group not yet seen, so the first ID is 1; for example, groups
                // "a", "a", "b" give 1, 2, 1.
                int id = mLastIDs.Get(group) + 1;
                mLastIDs[group] = id;
                return id;
            }
        }
    }

    public class Pos
    {
        public int x;
        public int y;

        public static Pos Create(int x, int y)
        {
            return new Pos { x = x, y = y };
        }

        public override string ToString()
        {
            return this.ToJson();
        }
    }

    public class Area
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public static Area Create(int x, int y, int width, int height)
        {
            return new Area { x = x, y = y, width = width, height = height };
        }

        public override string ToString()
        {
            return this.ToJson();
        }
    }
}
