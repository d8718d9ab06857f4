/*
 * Holds the game's fixed catalogue of locations and of the actions inside them, built once in the
 * static constructor and afterwards only read through static lookup methods. Each location record
 * names its scene, a list of two-string match-3 level entries, the ids of its actions and its
 * localized texts. Each action record carries localized texts, a cost_special value and optional
 * lists of prerequisite action ids and of tools it requires, spends or awards. Lookups search the
 * two lists linearly by id, scene name, action id or level id, and list order drives the
 * index-based methods, GetNextLocation and the global numbering in GetLevelNumber. Locations link
 * to actions only through id strings, so every id in a location's action_ids must match an
 * action's id for the cross-lookups to agree.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All members are static; an instance of LOCATIONS carries no state of its own, and every caller
/// shares the same two lists.
/// </summary>
public class LOCATIONS
{
    /// <summary>
    /// Locations in play order. A position in this list is the location index used by
    /// GetRecordLocation(int), GetLocationIndex and GetNextLocation, and the order sets the running
    /// level count in GetLevelNumber, so reordering entries renumbers levels and changes which
    /// location counts as next.
    /// </summary>
    static List<RecordLocation> location_list;
    /// <summary>
    /// Actions of every location in one flat list, grouped only by position and by id prefix.
    /// GetAction(int) and GetActionIndex use positions in this whole list, not positions within a
    /// location, so inserting an action shifts the index of every action after it.
    /// </summary>
    static List<RecordAction> actions_list;

    /// <summary>
    /// Runs once, before the first use of any static member, so both lists exist before any lookup
    /// runs. Every getStringLoc call below is evaluated at that moment and its result is stored in
    /// the record. If this constructor throws, for example from a localization lookup, the runtime
    /// wraps the error in a TypeInitializationException and every later access to LOCATIONS fails
    /// the same way.
    /// </summary>
    static LOCATIONS()
    {
        //create locations
        location_list = new List<RecordLocation>()
        {
            new RecordLocation() {
                // The id is matched by GetRecordLocation(string), GetLocationIndex and
                // GetNextLocation, and scene_name by GetRecordLocationBySceneName. Each
                // levels_match3 entry is a two-string array, one per level group: locations 0 and
                // 1 have one group, locations 2 to 5 have two. The action_ids lists must name ids
                // that exist in actions_list below, or GetAction returns null for them. Text keys
                // follow the pattern txt_loc_N_title, _intro and _finish.
                id = "loc_0",
                scene_name = "location-00",
                levels_match3 = new List<string[]>() { new string[] { "scene1-1", "scene1-6"} },
                action_ids = new List<string>() {"action0-1",
                                                 "action0-2",
                                                 "action0-3",
                                                 "action0-4"},
                text_title = RecordLocalization.getStringLoc("txt_loc_0_title"),
                text_intro = RecordLocalization.getStringLoc("txt_loc_0_intro"),
                text_complete = RecordLocalization.getStringLoc("txt_loc_0_finish")
            },
            new RecordLocation() {
                id = "loc_1",
                scene_name = "location-01",
                levels_match3 = new List<string[]>() { new string[] { "sceneCrystall-1", "sceneCrystall-10"} },
                action_ids = new List<string>() {"action1-1",
                                                 "action1-2",
                                                 "action1-3",
                                                 "action1-4",
                                                 "action1-5"},
                text_title = RecordLocalization.getStringLoc("txt_loc_1_title"),
                text_intro = RecordLocalization.getStringLoc("txt_loc_1_intro"),
                text_complete = RecordLocalization.getStringLoc("txt_loc_1_finish")
            },
            new RecordLocation() {
                id = "loc_2",
                scene_name = "location-02",
                levels_match3 = new List<string[]>() { new string[] { "sceneBeatles-1", "sceneBeatles-10"},
                                                        new string[] { "sceneSpider-1", "sceneSpider-10"}},
                action_ids = new List<string>() {"action2-1",
                                                 "action2-2",
                                                 "action2-3",
                                                 "action2-4",
                                                 "action2-5",
                                                 "action2-6",
                                                 "action2-7",
                                                 "action2-8",
                                                 "action2-9",
                                                 "action2-10"},
                text_title = RecordLocalization.getStringLoc("txt_loc_2_title"),
                text_intro = RecordLocalization.getStringLoc("txt_loc_2_intro"),
                text_complete = RecordLocalization.getStringLoc("txt_loc_2_finish")
            },
            new RecordLocation() {
                id = "loc_3",
                scene_name = "location-03",
                levels_match3 = new List<string[]>() {  new string[] { "sceneEyes-1", "sceneEyes-7"},
                                                        new string[] { "sceneColored-1", "sceneColored-5"}},
                action_ids = new List<string>() {"action3-1",
                                                 "action3-2",
                                                 "action3-3",
                                                 "action3-4",
                                                 "action3-5",
                                                 "action3-6",
                                                 "action3-7",
                                                 "action3-8",
                                                 "action3-9",
                                                 "action3-10" },
                text_title = RecordLocalization.getStringLoc("txt_loc_3_title"),
                text_intro = RecordLocalization.getStringLoc("txt_loc_3_intro"),
                text_complete = RecordLocalization.getStringLoc("txt_loc_3_finish")
            },
            new RecordLocation() {
                id = "loc_4",
                scene_name = "location-04",
                levels_match3 = new List<string[]>() {  new string[] { "sceneDirt-0", "sceneDirt-9"},
                                                        new string[] { "sceneHidden-0", "sceneHidden-5"}},
                action_ids = new List<string>() {"action4-1",
                                                 "action4-2",
                                                 "action4-3",
                                                 "action4-4",
                                                 "action4-5",
                                                 "action4-6" },
                text_title = RecordLocalization.getStringLoc("txt_loc_4_title"),
                text_intro = RecordLocalization.getStringLoc("txt_loc_4_intro"),
                text_complete = RecordLocalization.getStringLoc("txt_loc_4_finish")
            },
            new RecordLocation() {
                id = "loc_5",
                scene_name = "location-05",
                levels_match3 = new List<string[]>() {  new string[] { "sceneCraft-1", "sceneCraft-10"},
                                                        new string[] { "sceneBeatleCraft-1", "sceneBeatleCraft-7"}},
                action_ids = new List<string>() {"action5-1",
                                                 "action5-2",
                                                 "action5-3",
                                                 "action5-4",
                                                 "action5-5" },
                text_title = RecordLocalization.getStringLoc("txt_loc_5_title"),
                text_intro = RecordLocalization.getStringLoc("txt_loc_5_intro"),
                text_complete = RecordLocalization.getStringLoc("txt_loc_5_finish")
            }
        };

        //create actions
        actions_list = new List<RecordAction>()
        {
            new RecordAction() {
                // Each action's required_ids name actions of its own location, forming chains such
                // as action0-1, then action0-2, then action0-3, with action0-4 needing all three.
                // Tools tie actions together across locations: UNLOCKER from action0-3 is in
                // required_tools of action1-1, MOUNTING from action1-1 is required by action1-2
                // and action3-10, and CUP_WATER from action4-3 appears in spend_tools of
                // action4-4. Entries without required_ids, required_tools or txt_notavailable
                // leave those fields at RecordAction's defaults. The cost_special totals per
                // location are 6, 8, 15, 18, 14 and 5.
                id = "action0-1",
                txt_title = RecordLocalization.getStringLoc("txt_action0_1_title"),
                txt_intro = RecordLocalization.getStringLoc("txt_action0_1_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action0_1_finish"),
                cost_special = 2
            },
            new RecordAction() {
                id = "action0-2",
                txt_title = RecordLocalization.getStringLoc("txt_action0_2_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action0_2_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action0_2_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action0_2_finish"),
                required_ids = new List<string>() { "action0-1" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action0-3",
                txt_title = RecordLocalization.getStringLoc("txt_action0_3_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action0_3_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action0_3_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action0_3_finish"),
                required_ids = new List<string>() { "action0-2" },
                award_tools = new List<ToolType>() { ToolType.UNLOCKER },
                cost_special = 2
            },
            new RecordAction() {
                id = "action0-4",
                txt_title = RecordLocalization.getStringLoc("txt_action0_4_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action0_4_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action0_4_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action0_4_finish"),
                required_ids = new List<string>() { "action0-1",
                                                    "action0-2",
                                                    "action0-3"},
                cost_special = 1
            },

            new RecordAction() {
                id = "action1-1",
                txt_title = RecordLocalization.getStringLoc("txt_action1_1_title"),
                txt_intro = RecordLocalization.getStringLoc("txt_action1_1_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action1_1_finish"),
                required_tools = new List<ToolType>() { ToolType.UNLOCKER },
                award_tools = new List<ToolType>() { ToolType.MOUNTING },
                cost_special = 2
            },
            new RecordAction() {
                id = "action1-2",
                txt_title = RecordLocalization.getStringLoc("txt_action1_2_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action1_2_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action1_2_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action1_2_finish"),
                required_ids = new List<string>() { "action1-1" },
                required_tools = new List<ToolType>() { ToolType.MOUNTING },
                award_tools = new List<ToolType>() { ToolType.KEY_GATES },
                cost_special = 2

            },
            new RecordAction() {
                id = "action1-3",
                txt_title = RecordLocalization.getStringLoc("txt_action1_3_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action1_3_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action1_3_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action1_3_finish"),
                required_ids = new List<string>() { "action1-2" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action1-4",
                txt_title = RecordLocalization.getStringLoc("txt_action1_4_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action1_4_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action1_4_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action1_4_finish"),
                required_ids = new List<string>() { "action1-3" },
                award_tools = new List<ToolType>() { ToolType.PAPER_MAP },
                cost_special = 1
            },
            new RecordAction() {
                id = "action1-5",
                txt_title = RecordLocalization.getStringLoc("txt_action1_5_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action1_5_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action1_5_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action1_5_finish"),
                required_ids = new List<string>() { "action1-2",
                                                    "action1-3",
                                                    "action1-4"},
                required_tools = new List<ToolType>() { ToolType.KEY_GATES },
                cost_special = 2
            },

            new RecordAction() {
                id = "action2-1",
                txt_title = RecordLocalization.getStringLoc("txt_action2_1_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_1_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_1_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_1_finish"),
                award_tools = new List<ToolType>() { ToolType.BATTERY },
                cost_special = 1
            },
            new RecordAction() {
                id = "action2-2",
                txt_title = RecordLocalization.getStringLoc("txt_action2_2_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_2_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_2_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_2_finish"),
                award_tools = new List<ToolType>() { ToolType.TOY_RABBIT },
                cost_special = 2
            },
            new RecordAction() {
                id = "action2-3",
                txt_title = RecordLocalization.getStringLoc("txt_action2_3_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_3_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_3_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_3_finish"),
                required_ids = new List<string>() { "action2-1",
                                                    "action2-2"},
                spend_tools = new List<ToolType>() { ToolType.BATTERY, ToolType.TOY_RABBIT },
                cost_special = 2
            },
            new RecordAction() {
                id = "action2-4",
                txt_title = RecordLocalization.getStringLoc("txt_action2_4_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_4_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_4_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_4_finish"),
                required_ids = new List<string>() { "action2-3" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action2-5",
                txt_title = RecordLocalization.getStringLoc("txt_action2_5_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_5_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_5_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_5_finish"),
                required_ids = new List<string>() { "action2-3" },
                award_tools = new List<ToolType>() { ToolType.KEYTOOL },
                cost_special = 1
            },
            new RecordAction() {
                id = "action2-6",
                txt_title = RecordLocalization.getStringLoc("txt_action2_6_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_6_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_6_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_6_finish"),
                required_ids = new List<string>() { "action2-5" },
                required_tools = new List<ToolType>() { ToolType.KEYTOOL },
                award_tools = new List<ToolType>() { ToolType.KEY_GENERATOR },
                cost_special = 3
            },
            new RecordAction() {
                id = "action2-7",
                txt_title = RecordLocalization.getStringLoc("txt_action2_7_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_7_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_7_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_7_finish"),
                required_ids = new List<string>() { "action2-4" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action2-8",
                txt_title = RecordLocalization.getStringLoc("txt_action2_8_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_8_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_8_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_8_finish"),
                required_ids = new List<string>() { "action2-4" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action2-9",
                txt_title = RecordLocalization.getStringLoc("txt_action2_9_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_9_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_9_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_9_finish"),
                required_ids = new List<string>() { "action2-8",
                                                    "action2-7"},
                cost_special = 1
            },
            new RecordAction() {
                id = "action2-10",
                txt_title = RecordLocalization.getStringLoc("txt_action2_10_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action2_10_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action2_10_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action2_10_finish"),
                required_ids = new List<string>() { "action2-9" },
                required_tools = new List<ToolType>() { ToolType.KEY_GENERATOR },
                cost_special = 2
            },

            new RecordAction() {
                id = "action3-1",
                txt_title = RecordLocalization.getStringLoc("txt_action3_1_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_1_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_1_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_1_finish"),
                award_tools = new List<ToolType>() { ToolType.POWERBLOCK },
                cost_special = 2
            },
            new RecordAction() {
                id = "action3-2",
                txt_title = RecordLocalization.getStringLoc("txt_action3_2_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_2_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_2_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_2_finish"),
                required_ids = new List<string>() { "action3-1" },
                required_tools = new List<ToolType>() { ToolType.POWERBLOCK },
                cost_special = 1
            },
            new RecordAction() {
                id = "action3-3",
                txt_title = RecordLocalization.getStringLoc("txt_action3_3_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_3_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_3_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_3_finish"),
                required_ids = new List<string>() { "action3-2" },
                award_tools = new List<ToolType>() { ToolType.CROSS_CLYRIC },
                cost_special = 2
            },
            new RecordAction() {
                id = "action3-4",
                txt_title = RecordLocalization.getStringLoc("txt_action3_4_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_4_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_4_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_4_finish"),
                required_ids = new List<string>() { "action3-2" },
                award_tools = new List<ToolType>() { ToolType.CANDLE },
                cost_special = 2
            },
            new RecordAction() {
                id = "action3-5",
                txt_title = RecordLocalization.getStringLoc("txt_action3_5_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_5_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_5_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_5_finish"),
                required_ids = new List<string>() { "action3-3",
                                                    "action3-4"},
                required_tools = new List<ToolType>() { ToolType.CROSS_CLYRIC,
                                                        ToolType.CANDLE},
                cost_special = 2
            },
            new RecordAction() {
                id = "action3-6",
                txt_title = RecordLocalization.getStringLoc("txt_action3_6_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_6_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_6_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_6_finish"),
                required_ids = new List<string>() { "action3-5" },
                award_tools = new List<ToolType>() { ToolType.PAPER_NOTE1 },
                cost_special = 2
            },
            new RecordAction() {
                id = "action3-7",
                txt_title = RecordLocalization.getStringLoc("txt_action3_7_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_7_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_7_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_7_finish"),
                required_ids = new List<string>() { "action3-6" },
                award_tools = new List<ToolType>() { ToolType.PAPER_NOTE2 },
                cost_special = 1
            },
            new RecordAction() {
                id = "action3-8",
                txt_title = RecordLocalization.getStringLoc("txt_action3_8_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_8_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_8_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_8_finish"),
                required_ids = new List<string>() { "action3-7" },
                cost_special = 2
            },
            new RecordAction() {
                id = "action3-9",
                txt_title = RecordLocalization.getStringLoc("txt_action3_9_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_9_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_9_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_9_finish"),
                required_ids = new List<string>() { "action3-8" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action3-10",
                txt_title = RecordLocalization.getStringLoc("txt_action3_10_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action3_10_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action3_10_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action3_10_finish"),
                required_ids = new List<string>() { "action3-9" },
                required_tools = new List<ToolType>() { ToolType.MOUNTING },
                cost_special =3
            },

            new RecordAction() {
                id = "action4-1",
                txt_title = RecordLocalization.getStringLoc("txt_action4_1_title"),
                txt_intro = RecordLocalization.getStringLoc("txt_action4_1_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action4_1_finish"),
                cost_special = 3
            },
            new RecordAction() {
                id = "action4-2",
                txt_title = RecordLocalization.getStringLoc("txt_action4_2_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action4_2_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action4_2_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action4_2_finish"),
                required_ids = new List<string>() { "action4-1" },
                cost_special = 3
            },
            new RecordAction() {
                id = "action4-3",
                txt_title = RecordLocalization.getStringLoc("txt_action4_3_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action4_3_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action4_3_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action4_3_finish"),
                required_ids = new List<string>() { "action4-2" },
                award_tools = new List<ToolType>() { ToolType.CUP_WATER },
                cost_special = 2
            },
            new RecordAction() {
                id = "action4-4",
                txt_title = RecordLocalization.getStringLoc("txt_action4_4_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action4_4_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action4_4_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action4_4_finish"),
                required_ids = new List<string>() { "action4-3" },
                spend_tools = new List<ToolType>() { ToolType.CUP_WATER },
                cost_special = 1
            },
            new RecordAction() {
                id = "action4-5",
                txt_title = RecordLocalization.getStringLoc("txt_action4_5_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action4_5_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action4_5_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action4_5_finish"),
                required_ids = new List<string>() { "action4-4" },
                award_tools = new List<ToolType>() { ToolType.CARD_ACCESS },
                cost_special = 2
            },
            new RecordAction() {
                id = "action4-6",
                txt_title = RecordLocalization.getStringLoc("txt_action4_6_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action4_6_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action4_6_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action4_6_finish"),
                required_ids = new List<string>() { "action4-5" },
                required_tools = new List<ToolType>() { ToolType.CARD_ACCESS },
                cost_special = 3
            },

            new RecordAction() {
                id = "action5-1",
                txt_title = RecordLocalization.getStringLoc("txt_action5_1_title"),
                txt_intro = RecordLocalization.getStringLoc("txt_action5_1_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action5_1_finish"),
                cost_special = 1
            },
            new RecordAction() {
                id = "action5-2",
                txt_title = RecordLocalization.getStringLoc("txt_action5_2_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action5_2_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action5_2_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action5_2_finish"),
                required_ids = new List<string>() { "action5-1" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action5-3",
                txt_title = RecordLocalization.getStringLoc("txt_action5_3_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action5_3_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action5_3_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action5_3_finish"),
                required_ids = new List<string>() { "action5-2" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action5-4",
                txt_title = RecordLocalization.getStringLoc("txt_action5_4_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action5_4_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action5_4_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action5_4_finish"),
                required_ids = new List<string>() { "action5-3" },
                cost_special = 1
            },
            new RecordAction() {
                id = "action5-5",
                txt_title = RecordLocalization.getStringLoc("txt_action5_5_title"),
                txt_notavailable = RecordLocalization.getStringLoc("txt_action5_5_locked"),
                txt_intro = RecordLocalization.getStringLoc("txt_action5_5_intro"),
                txt_finish = RecordLocalization.getStringLoc("txt_action5_5_finish"),
                required_ids = new List<string>() { "action5-4" },
                cost_special = 1
            },
        };
    }

    /// <summary>
    /// Returns the live static list itself, not a copy, so adding, removing or reordering entries
    /// through the result changes what every other lookup here sees, including location indices,
    /// the next-location order and level numbers.
    /// </summary>
    public static List<RecordLocation> GetLocationsList()
    {
        return location_list;
    }

    /// <summary>
    /// Bounds-checked index lookup: an index below 0 or at or past the count yields null instead of
    /// an ArgumentOutOfRangeException. This is what lets GetNextLocation ask for one past the last
    /// index and receive null.
    /// </summary>
    public static RecordLocation GetRecordLocation(int index)
    {
        if(index >= 0 && index < location_list.Count)
        {
            return location_list[index];
        }
        // With six locations, indices -1 and 6 both end up here.
        return null;
    }

    /// <summary>
    /// Linear search by id; the first match wins, so a later record with the same id would never be
    /// returned. An unknown id, or null when no record has a null id, returns null.
    /// </summary>
    public static RecordLocation GetRecordLocation(string location_id)
    {
        // Nothing is cached, so each call walks the list from the start.
        foreach(RecordLocation loc in location_list)
        {
            // String == compares ordinally and case-sensitively, so "Loc_0" does not match
            // "loc_0".
            if (loc.id == location_id)
                return loc;
        }
        return null;
    }

    /// <summary>
    /// Same first-match search keyed on scene_name: "location-03" returns the loc_3 record. A
    /// match-3 scene such as "sceneEyes-1" equals no scene_name and returns null;
    /// GetLocationByLevelId handles those ids.
    /// </summary>
    public static RecordLocation GetRecordLocationBySceneName(string scene_name)
    {
        foreach(RecordLocation loc in location_list)
        {
            if (loc.scene_name == scene_name)
                return loc;
        }

        return null;
    }

    /// <summary>
    /// Returns the position in location_list, or -1 when nothing matches. For "loc_2" the result is
    /// 2 because the ids follow list order, but the value comes from the position, not from the
    /// digit in the id.
    /// </summary>
    public static int GetLocationIndex(string location_id)
    {
        // An indexed loop is used because the position itself is the result.
        for(int i= 0; i < location_list.Count; i++)
        {
            if (location_list[i].id == location_id)
                return i;
        }
        // Callers that add 1 to this value, as GetNextLocation does, turn -1 into 0.
        return -1;
    }

    /// <summary>
    /// Scans every location's action_ids in list order and returns the first location that lists
    /// the id; for example "action2-7" returns loc_2. It never consults actions_list, so an id
    /// present there but absent from every action_ids list returns null.
    /// </summary>
    public static RecordLocation GetLocationByActionId(string action_id)
    {
        foreach(RecordLocation loc in location_list)
        {
            // Every location must set action_ids, since this loop enumerates it for each location
            // visited before a match.
            foreach(string act_id in loc.action_ids)
            {
                if (act_id == action_id)
                    return loc;
            }
        }

        // Reached for ids listed under no location, including null when no list holds a null
        // entry.
        return null;
    }

    /// <summary>
    /// Maps a match-3 level id to its location through each location's GetMatch3Levels list,
    /// returning the first location whose list contains the id, or null.
    /// </summary>
    public static RecordLocation GetLocationByLevelId(string level_id)
    {
        foreach (RecordLocation loc in location_list)
        {
            // Locations are checked in list order, so a level id present in two locations resolves
            // to the earlier one.
            foreach (string match3_level_id in loc.GetMatch3Levels())
            {
                if (match3_level_id == level_id)
                    return loc;
            }
        }

        // Reached when no location's list contains the id.
        return null;
    }

    /// <summary>
    /// Returns the location that follows the given one in location_list order.
    /// </summary>
    public static RecordLocation GetNextLocation(string location_id)
    {
        // An unknown id gives -1 here, so the next line asks for index 0 and returns the first
        // location rather than null.
        int i = GetLocationIndex(location_id);
        // For loc_5, the last entry, the index becomes 6, which is out of range, so the result is
        // null and marks the end of the sequence.
        return GetRecordLocation(i + 1);
    }

    // Actions
    public static RecordAction GetAction(int index)
    {
        // The index refers to the flat actions_list across all locations: index 4 is action1-1
        // because location 0 contributes four actions first. Out-of-range indices return null.
        if (index >= 0 && index < actions_list.Count)
        {
            return actions_list[index];
        }
        return null;
    }

    /// <summary>
    /// First-match linear search by action id. It returns null for an id no entry has, such as one
    /// listed in a location's action_ids but missing from actions_list.
    /// </summary>
    public static RecordAction GetAction(string action_id)
    {
        foreach (RecordAction act in actions_list)
        {
            // Ordinal, case-sensitive comparison, as in the location lookups.
            if (act.id == action_id)
                return act;
        }
        return null;
    }

    /// <summary>
    /// Position in the flat list, not within the location: action2-1 is at 9, after the four
    /// actions of location 0 and the five of location 1. An unknown id gives -1.
    /// </summary>
    public static int GetActionIndex(string action_id)
    {
        for (int i = 0; i < actions_list.Count; i++)
        {
            if (actions_list[i].id == action_id)
                return i;
        }
        return -1;
    }
    /// <returns>Номер уровня: 0, 1, ...; -1, если уровень не найден</returns>
    public static int GetLevelNumber(string match3_level_id)
    {
        // Running count of the levels passed so far. Locations are walked in list order and levels
        // in each location's GetMatch3Levels order, so the result is a zero-based number across
        // the whole game. For example, if location 0's list has two entries and the id is the
        // first entry of location 1's list, both entries of location 0 raise the count to 2 and
        // the method returns 2.
        int prev_total = 0;
        for (int i = 0; i < location_list.Count; i++)
        {
            // GetMatch3Levels is called once per location on every call, and the numbering depends
            // on the order it returns as well as on location_list order.
            List<string> levels_prev = location_list[i].GetMatch3Levels();
            for (int k = 0; k < levels_prev.Count; k++)
            {
                if (levels_prev[k] == match3_level_id)
                {
                    // Returns before incrementing, so the very first level overall gets 0.
                    return prev_total;
                }
                // Counts each non-matching level, including those of earlier locations, which
                // makes the numbering continue across location boundaries.
                ++prev_total;
            }
        }
        // Reached when no location lists the id.
        return -1;
    }
    /// <summary>
    /// Сколько всего на всех локациях нужно найти спец-кусочков для открытия всех экшенов.
    /// </summary>
    public static int CalcMaxSpecialRequired()
    {
        // Sums the length of every location's GetMatch3Levels list, so the total is the number of
        // level ids across all locations; the cost_special values in actions_list do not enter
        // this sum. For example, lists of lengths 2 and 3 give 5.
        int max_collect = 0;
        foreach (RecordLocation loc in location_list)
        {
            max_collect += loc.GetMatch3Levels().Count;
        }

        // With an empty location_list the loop never runs and the result is 0.
        return max_collect;
    }
}
