/*
 * Chooses whether reads may come from a local cache or must use the network.
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,

        ReadNetworkOnly,
    }
}
