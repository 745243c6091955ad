/*
 * Holds the platform enum, a version that only keeps the string it is built from, and several
 * types that have no members.
 */
namespace Assets.Src.Core.Common
{
    public enum GamePlatform { W, A, I }

    public class GameVer
    {
        private string mVersion;

        public static GameVer ForString(string version)
        {
            return new GameVer { mVersion = version };
        }
    }

    public class EventHelper { }

    public class UnityValues { }

    public class GamePaths { }

    public class GameResVer { }

    public interface CheckKeyCreater { }

    public class DefaultCheckKeyCreater : CheckKeyCreater { }
}
