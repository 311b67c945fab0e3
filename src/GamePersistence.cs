using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Handles loading and saving of GameData
/// </summary>
public static class GamePersistence {
    public class GameData
    {
        [XmlElement("BestScore")]
        public long bestScore = 0;

        [XmlElement("GamesPlayed")]
        public long gamesPlayed = 0;

        [XmlElement("GPGSLogin")]
        public bool gpgsLogin = false;
    }

    //Default game data
    public static GameData gameData;  //Will be initialized when loaded.
    /// <summary>
    /// Appended to persistentDataPath, which has no trailing separator, so it starts with one.
    /// </summary>
    private static readonly string SAVE_DATA_FILE = "/DropTheFallingBalls.oap";

    //Load saved data
    public static void Load()
    {
        //If gameData has not been initialized, initialize it.
        if(gameData == null)    {
            gameData = new GameData();
        }

        try
        {
            //Get information from file
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameData));

            // Saved data is UTF-8 XML encoded in Base64. Any read or parse failure, including a
            // missing file, falls back to saving the current data, which creates the file.
            using (FileStream fileStream = new FileStream(Application.persistentDataPath + SAVE_DATA_FILE, FileMode.Open))
            {
                byte[] data = new byte[fileStream.Length];
                fileStream.Read(data, 0, (int)fileStream.Length);

                byte[] decoded = Convert.FromBase64String(System.Text.Encoding.UTF8.GetString(data));

                using (TextReader reader = new StringReader(System.Text.Encoding.UTF8.GetString(decoded)))
                {
                    gameData = xmlSerializer.Deserialize(reader) as GameData;
                }
            }
        }
        catch (Exception)
        {
            Save();
        }
    }

    //Save data to file
    public static void Save() 
    {
        //If gameData has not been initialized, initialize it.
        if (gameData == null)
        {
            gameData = new GameData();
        }

        try
        {
            //Get file
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameData));

            using (FileStream fileStream = new FileStream(Application.persistentDataPath + SAVE_DATA_FILE, FileMode.Create))
            {
                //Write formatted file
                byte[] encoded;
                using (StringWriter writer = new StringWriter())
                {
                    xmlSerializer.Serialize(writer, gameData);
                    encoded = System.Text.Encoding.UTF8.GetBytes(writer.ToString());
                }

                string base64 = Convert.ToBase64String(encoded);
                // Base64 text is ASCII, so the char count equals the UTF-8 byte count.
                fileStream.Write(System.Text.Encoding.UTF8.GetBytes(base64), 0, base64.Length);
            }
        }
        catch (Exception)
        {
        }
    }
}
