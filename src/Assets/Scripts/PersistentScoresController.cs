/*
 * Loads the point total from Play.txt at startup and adds to it as the player reaches new floors,
 * rewriting the file after every change.
 */
using System.IO;
using UnityEngine;

namespace IxdaRel {
    public class PersistentScoresController : MonoBehaviour
    {
        [SerializeField]
        PersistentScores persistentScores;

        [SerializeField]
        Player player;

        int lastPlayerFloor;

        void Awake()
        {
            // The file's first line must parse as an integer; without the file the total keeps its
            // inspector value.
            if (File.Exists(Application.persistentDataPath + "/Play.txt")) {
                using StreamReader streamReader = new(Application.persistentDataPath + "/Play.txt");
                persistentScores.originalModePoints = int.Parse(streamReader.ReadLine());
            }
        }
        
        void Update()
        {
            // Counts once per floor change, on even floors above 0: floor 2 adds 1 and floor 10
            // adds 2, so floors 1 to 10 add 6 in all; the reset to floor 0 adds nothing.
            if (lastPlayerFloor != player.floor && player.floor > 0 && player.floor % 2 == 0) {
                persistentScores.originalModePoints++; //1 more for each 2 floors
                if (player.floor % 10 == 0) {
                    persistentScores.originalModePoints++; //extra points for floors divisible by 10
                }

                using StreamWriter streamWriter = new(Application.persistentDataPath + "/Play.txt", false);
                streamWriter.WriteLine(persistentScores.originalModePoints);
            }
            lastPlayerFloor = player.floor;
        }
    }
}
