using System.IO;
using System.Xml.Serialization;

namespace Avatar_Sniper
{
    /// <summary>
    /// Keeps the high-score table in one XML file in the working directory.
    /// </summary>
    public class SaveGame
    {
        /// <summary>
        /// What the file holds.
        /// </summary>
        public struct SaveGameData
        {
            public string[] HSNames;
            public int[] HSScores;
        }

        const string FILE_NAME = "highscores.xml";

        Game1 game;

        public SaveGame(Game1 game)
        {
            this.game = game;
        }

        /// <summary>
        /// Writes the ten names and scores.
        /// </summary>
        public void Save()
        {
            SaveGameData data = new SaveGameData();
            data.HSNames = game.HSNames;
            data.HSScores = game.HSScores;

            using (FileStream stream = File.Create(FILE_NAME))
                new XmlSerializer(typeof(SaveGameData)).Serialize(stream, data);
        }

        /// <summary>
        /// Reads the table back when the file is there; with no file the defaults stay.
        /// </summary>
        public void Load()
        {
            if (!File.Exists(FILE_NAME))
                return;

            using (FileStream stream = File.OpenRead(FILE_NAME))
            {
                SaveGameData data = (SaveGameData)new XmlSerializer(typeof(SaveGameData)).Deserialize(stream);
                game.HSNames = data.HSNames;
                game.HSScores = data.HSScores;
            }
        }
    }
}
