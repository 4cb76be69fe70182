/*
 * A cross-promotion asset as the promotion service describes it: the promoted game and the ad
 * format.
 */
using System;

namespace CyveBexSdk.Internal.CrossPromo.Models
{
    [Serializable]
    public class AssetModel
    {
        public GameModel game;
        public string cp_format;
    }

    [Serializable]
    public class GameModel
    {
        public string name;
    }
}
