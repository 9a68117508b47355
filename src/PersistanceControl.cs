/*
 * Saves the Game object with BinaryFormatter to savegame.gd under the persistent data path and
 * reads it back. When no file exists, Load returns a fresh Game whose overall progress and last
 * played level are both 1.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class PersistanceControl
{
    public static void Save(Game game)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any earlier save file.
        FileStream file = File.Create(Application.persistentDataPath + "/savegame.gd");
        bf.Serialize(file, game);
        file.Close();
    }
 
    public static Game Load()
    {
        if (File.Exists(Application.persistentDataPath + "/savegame.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/savegame.gd", FileMode.Open);
            Game game = (Game)bf.Deserialize(file);
            file.Close();
 
            return game;
        }
        else
        {
        	Game game = new Game();
        	game.SetIntegerForKey(Game.PROGRESS_OVERALL, 1);
        	game.SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
        	return game;
        }
    }
}
