/*
 * Holds a fixed table of collections built once in the static constructor. Each collection has an
 * id, a title key, an unlock rule, a duration and a reward. Callers look one up by id or take the
 * whole list.
 */
using System;

using System.Collections.Generic;

public class COLLECTIONS {
    /// <summary>
    /// The list is filled in the static constructor before any member of the class is first used.
    /// </summary>
    private static List<RecordCollection> list;

    static COLLECTIONS() {
        // The first entry is unlocked by required_level and required_tools. Each of the other five
        // uses required_level_id and required_items, which map item types to counts. Each entry
        // rewards 3 of one item type. Durations are written as hours times 60 times 60, so
        // 24*60*60 gives 86400 and 6*60*60 gives 21600.
        list = new List<RecordCollection> {
            new RecordCollection {
                id = "collection_cracker",
                title_key = "collection_cracker_title",

                required_level = 5,
                required_tools = new List<ToolType>{ ToolType.UNLOCKER, ToolType.MOUNTING, ToolType.KEYTOOL },

                duration = 24 * 60 * 60,
                reward_items = new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BIBI, 3 } }
            },
               new RecordCollection {
                id = "collection_crystall",
                title_key = "collection_crystall_title",

                required_level_id = "sceneCrystall-1",
                required_items = new Dictionary<Match3Item.Type, int> { 
                    { Match3Item.Type.CRYSTALL, 75 },
                    { Match3Item.Type.STRAWBERRY, 125 },
                    { Match3Item.Type.PUMPKIN, 230 },
                },

                duration = 24 * 60 * 60,
                reward_items = new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BARASH, 3 } }
            },
               new RecordCollection {
                id = "collection_beatles",
                title_key = "collection_beatles_title",

                required_level_id = "sceneBeatles-1",
                required_items = new Dictionary<Match3Item.Type, int> { 
                    { Match3Item.Type.FROG, 60 },
                    { Match3Item.Type.SQUASH, 120 },
                    { Match3Item.Type.WATERMELON, 220 },
                    { Match3Item.Type.FLOWER, 150 },
                },

                duration = 24 * 60 * 60,
                reward_items = new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KAR, 3 } }
            },
               new RecordCollection {
                id = "collection_spiders",
                title_key = "collection_spiders_title",

                required_level_id = "sceneSpider-1",
                required_items = new Dictionary<Match3Item.Type, int> { 
                    { Match3Item.Type.CATERPILLAR, 35 },
                    { Match3Item.Type.SQUASH, 160 },
                    { Match3Item.Type.WATERMELON, 300 },
                    { Match3Item.Type.FLOWER, 210 },
                    { Match3Item.Type.LEAF, 280 },

                },

                duration = 12 * 60 * 60,
                reward_items = new Dictionary<Match3Item.Type, int> { { Match3Item.Type.SOVA, 3 } }
            },
               new RecordCollection {
                id = "collection_eyes",
                title_key = "collection_eyes_title",

                required_level_id = "sceneEyes-1",
                required_items = new Dictionary<Match3Item.Type, int> {
                    { Match3Item.Type.TRIGGER, 35 },
                    { Match3Item.Type.STRAWBERRY, 300 },
                    { Match3Item.Type.PUMPKIN, 450 },
                    { Match3Item.Type.EGGPLANT, 350 },
                    { Match3Item.Type.FLOWER, 240 },
                },

                duration = 6 * 60 * 60,
                reward_items = new Dictionary<Match3Item.Type, int> { { Match3Item.Type.EZHIK, 3 } }
            },
               new RecordCollection {
                id = "collection_hidden",
                title_key = "collection_hidden_title",

                required_level_id = "sceneHidden-0",
                required_items = new Dictionary<Match3Item.Type, int> {
                    { Match3Item.Type.UNDERGROUND_DOOR, 20 },
                    { Match3Item.Type.WATERMELON, 560 },
                    { Match3Item.Type.EGGPLANT, 470 },
                    { Match3Item.Type.STRAWBERRY, 480 },
                    { Match3Item.Type.FLOWER, 480 },
                },

                duration = 6 * 60 * 60,
                reward_items = new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROSH, 3 } }
            },
        };
    }

    /// <summary>
    /// This is a linear scan that returns the first entry whose id equals the argument, or null if
    /// none does, including for a null id.
    /// </summary>
    public static RecordCollection GetCollection(string collection_id) {
        foreach (RecordCollection collection in list) {
            if (collection.id == collection_id) {
                return collection;
            }
        }

        return null;
    }

    /// <summary>
    /// This returns the shared list itself, so any change a caller makes to it is seen by every
    /// later lookup.
    /// </summary>
    public static List<RecordCollection> GetList() {
        return list;
    }
}
