namespace BELNEZA.Client.Gamedata
{
    using System.Collections.Generic;
    using BELNEZA.Client.Model;

    /// <summary>
    /// A table of rows by their primary key.
    /// </summary>
    public class GamedataTable<TKey, TRow> : Dictionary<TKey, TRow>
    {
        /// <summary>
        /// Null when no row has the key.
        /// </summary>
        public TRow FindByPK(TKey key)
        {
            TRow row;
            return TryGetValue(key, out row) ? row : default(TRow);
        }
    }

    /// <summary>
    /// The game's constants by key.
    /// </summary>
    public class GamedataConstants : Dictionary<string, string>
    {
        /// <summary>
        /// The fallback when the key is missing or not a whole number.
        /// </summary>
        public int GetIntConstant(string key, int fallback)
        {
            string text;
            int value;
            return TryGetValue(key, out text) && int.TryParse(text, out value) ? value : fallback;
        }

        public string GetStringConstant(string key)
        {
            string text;
            return TryGetValue(key, out text) ? text : null;
        }
    }

    /// <summary>
    /// What the player receives on reaching a level.
    /// </summary>
    public class PlayerExperienceData
    {
        public List<ProductDrop> Drops = new List<ProductDrop>();

        public List<ProductDrop> GetLevelDrops()
        {
            return Drops;
        }
    }
}
