// Stand-in for the Google Play Games plugin's GooglePlayGames.BasicApi.PlayGamesClientConfiguration (plain: the settings
// the builder was given).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool enableSavedGames;

            public Builder EnableSavedGames()
            {
                enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = enableSavedGames };
        }
    }
}
