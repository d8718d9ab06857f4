/*
 * Holds the game's ordered table of level records in one static array and answers lookups against
 * it by position, by id, by visual name and by neighbour. Array position is the play order, so the
 * next and previous lookups, the last-reached index built from ACCOUNT star counts and the
 * free-level test all depend on where a record sits. CutLevels swaps the live array for a copy of
 * the same length in which only the first n slots are filled and the rest are null, and keeps the
 * full table in a buffer that RestoreLevels puts back. That is why the searches skip null slots.
 * All state is static and shared, so a cut made by any caller is seen by every later call until
 * RestoreLevels runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static and works on the shared static arrays, so callers use the class name
/// directly; an instance carries no state of its own.
/// </summary>
public class LEVELS {
	/// <summary>
	/// Full table saved by the first CutLevels call. It stays null until that call and is never
	/// cleared afterwards, even by RestoreLevels, so each later cut copies from the complete table
	/// rather than from an array that was already cut.
	/// </summary>
	private static RecordLevel[] levelsBuff = null;

	/// <summary>
	/// Live table read by every lookup here; CutLevels and RestoreLevels reassign this field, so an
	/// array reference taken earlier through GetLevels can differ from the current one. The index
	/// of a record is its place in the play order: GetNextLevel, GetPreviousLevel,
	/// GetLastLevelIndex, IsFreeLevel and CutLevels all work from it, so moving a record changes
	/// which level follows which and which levels count as free. The declared size of 95 must equal
	/// the number of initialisers, so adding or removing a record means changing that size as well.
	/// If two records shared an id, every id lookup would return the earlier one.
	/// </summary>
	private static RecordLevel[] levels = new RecordLevel[95] { new RecordLevel {
			// Each record gives an id used by the id lookups, a visual name used by
			// GetLevelByVisual, a step count, the list of item types for the level, a goal built
			// from a dictionary of item type to count, three score thresholds named gold, silver
			// and cooper, and optionally person and combs_count. For example, this first record
			// allows 5 steps, lists four item types and asks for 3 each of pumpkin, watermelon and
			// eggplant, with thresholds 10, 6 and 3. Goal types need not appear in the items list:
			// the crystal records ask for CRYSTALL while listing only fruit and plant types.
			// Records that leave out person or combs_count keep whatever defaults RecordLevel
			// gives those fields.
			id = "scene1-1",
			visual = "scene1-1",
			steps = 5,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, 3 }, { Match3Item.Type.WATERMELON, 3 }, { Match3Item.Type.EGGPLANT, 3 }
			}),
			scoreGold = 10,
			scoreSilver = 6,
			scoreCooper = 3,
			person = Match3Item.Type.BARASH,
			combs_count = 3
		}, new RecordLevel {
			id = "scene1-2",
			visual = "scene1-2",
			steps = 10,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, 5 }, { Match3Item.Type.WATERMELON, 5 }, { Match3Item.Type.EGGPLANT, 5 }
			}),
			scoreGold = 50,
			scoreSilver = 30,
			scoreCooper = 10,
			combs_count = 2
		}, new RecordLevel {
			id = "scene1-3",
			visual = "scene1-3",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, 10 }, { Match3Item.Type.WATERMELON, 10 }, { Match3Item.Type.EGGPLANT, 10 }
			}),
			scoreGold = 100,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "scene1-4",
			visual = "scene1-4",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, 10 }, { Match3Item.Type.STRAWBERRY, 10
				}
			}),
			scoreGold = 100,
			scoreSilver = 70,
			scoreCooper = 20,
			combs_count = 2
		}, new RecordLevel {
			id = "scene1-5",
			visual = "scene1-5",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, 10 }, { Match3Item.Type.EGGPLANT, 10
				}
			}),
			scoreGold = 120,
			scoreSilver = 80,
			scoreCooper = 30,
			combs_count = 3
		}, new RecordLevel {
			id = "scene1-6",
			visual = "scene1-6",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, 30 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 30,
			person = Match3Item.Type.BARASH,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneCrystall-1",
			visual = "sceneCrystall-1",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 2 }
			}),
			scoreGold = 100,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneCrystall-2",
			visual = "sceneCrystall-2",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 6 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneCrystall-3",
			visual = "sceneCrystall-3",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 8 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 30,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneCrystall-4",
			visual = "sceneCrystall-4",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 30,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneCrystall-5",
			visual = "sceneCrystall-5",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 8 }
			}),
			scoreGold = 130,
			scoreSilver = 110,
			scoreCooper = 20,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneCrystall-6",
			visual = "sceneCrystall-6",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.SQUASH, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 6 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneCrystall-7",
			visual = "sceneCrystall-7",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 17 }
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 20,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneCrystall-8",
			visual = "sceneCrystall-8",
			steps = 35,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 14 }
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 20,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneCrystall-9",
			visual = "sceneCrystall-9",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRYSTALL, 10 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneCrystall-10",
			visual = "sceneCrystall-10",
			steps = 35,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BOSS_PLANT, 1 }
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneEyes-1",
			visual = "sceneEyes-1",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN, Match3Item.Type.LEAF, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 3 }
			}),
			scoreGold = 120,
			scoreSilver = 100,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneEyes-2",
			visual = "sceneEyes-2",
			steps = 10,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.EGGPLANT
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 4 }
			}),
			scoreGold = 90,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneEyes-3",
			visual = "sceneEyes-3",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.SQUASH, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 4 }
			}),
			scoreGold = 110,
			scoreSilver = 80,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneEyes-4",
			visual = "sceneEyes-4",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 4 }
			}),
			scoreGold = 120,
			scoreSilver = 100,
			scoreCooper = 30,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneEyes-5",
			visual = "sceneEyes-5",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 8 }
			}),
			scoreGold = 120,
			scoreSilver = 100,
			scoreCooper = 30,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneEyes-6",
			visual = "sceneEyes-6",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 8 }
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 50,
			person = Match3Item.Type.EZHIK,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneEyes-7",
			visual = "sceneEyes-7",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.EGGPLANT
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.TRIGGER, 8 }, { Match3Item.Type.CRYSTALL, 8
				}
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneBeatles-1",
			visual = "sceneBeatles-1",
			steps = 5,
			items = new List<Match3Item.Type> { Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 1 }
			}),
			scoreGold = 20,
			scoreSilver = 10,
			scoreCooper = 5,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneBeatles-2",
			visual = "sceneBeatles-2",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 4 }
			}),
			scoreGold = 100,
			scoreSilver = 75,
			scoreCooper = 20,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneBeatles-3",
			visual = "sceneBeatles-3",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 8 }
			}),
			scoreGold = 125,
			scoreSilver = 100,
			scoreCooper = 20,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneBeatles-4",
			visual = "sceneBeatles-4",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.PUMPKIN, Match3Item.Type.LEAF
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 8 }
			}),
			scoreGold = 150,
			scoreSilver = 125,
			scoreCooper = 20,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneBeatles-5",
			visual = "sceneBeatles-5",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 10 }
			}),
			scoreGold = 150,
			scoreSilver = 125,
			scoreCooper = 20,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneBeatles-6",
			visual = "sceneBeatles-6",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 10 }
			}),
			scoreGold = 150,
			scoreSilver = 125,
			scoreCooper = 20,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneBeatles-7",
			visual = "sceneBeatles-7",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.STRAWBERRY, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 6 }
			}),
			scoreGold = 125,
			scoreSilver = 100,
			scoreCooper = 30,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneBeatles-8",
			visual = "sceneBeatles-8",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 8 }
			}),
			scoreGold = 100,
			scoreSilver = 70,
			scoreCooper = 40
		}, new RecordLevel {
			id = "sceneBeatles-9",
			visual = "sceneBeatles-9",
			steps = 10,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 7 }
			}),
			scoreGold = 100,
			scoreSilver = 75,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatles-10",
			visual = "sceneBeatles-10",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BOSS_FROG, 1 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneCraft-1",
			visual = "sceneCraft-1",
			steps = 5,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 1 }
			}),
			scoreGold = 15,
			scoreSilver = 10,
			scoreCooper = 3
		}, new RecordLevel {
			id = "sceneCraft-2",
			visual = "sceneCraft-2",
			steps = 3,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 3 }
			}),
			scoreGold = 70,
			scoreSilver = 30,
			scoreCooper = 10
		}, new RecordLevel {
			id = "sceneCraft-3",
			visual = "sceneCraft-3",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 2 }
			}),
			scoreGold = 30,
			scoreSilver = 20,
			scoreCooper = 10,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneCraft-4",
			visual = "sceneCraft-4",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 3 }
			}),
			scoreGold = 125,
			scoreSilver = 100,
			scoreCooper = 20,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneCraft-5",
			visual = "sceneCraft-5",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.STRAWBERRY, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneCraft-6",
			visual = "sceneCraft-6",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneCraft-7",
			visual = "sceneCraft-7",
			steps = 10,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 2 }
			}),
			scoreGold = 100,
			scoreSilver = 60,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneCraft-8",
			visual = "sceneCraft-8",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneCraft-9",
			visual = "sceneCraft-9",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }
			}),
			scoreGold = 150,
			scoreSilver = 110,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneCraft-10",
			visual = "sceneCraft-10",
			steps = 35,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.EGGPLANT, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 8 }
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatleCraft-1",
			visual = "sceneBeatleCraft-1",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.SQUASH, Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 2 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 140,
			scoreSilver = 100,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatleCraft-2",
			visual = "sceneBeatleCraft-2",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 6
				}
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 50
		}, new RecordLevel {
			id = "sceneBeatleCraft-3",
			visual = "sceneBeatleCraft-3",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH, Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 6
				}
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 75,
			person = Match3Item.Type.KROSH
		}, new RecordLevel {
			id = "sceneBeatleCraft-4",
			visual = "sceneBeatleCraft-4",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatleCraft-5",
			visual = "sceneBeatleCraft-5",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.SQUASH, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 2 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatleCraft-6",
			visual = "sceneBeatleCraft-6",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 20,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneBeatleCraft-7",
			visual = "sceneBeatleCraft-7",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 50
		}, new RecordLevel {
			id = "sceneBeatleCraft-8",
			visual = "sceneBeatleCraft-8",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 20,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneBeatleCraft-9",
			visual = "sceneBeatleCraft-9",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 6
				}
			}),
			scoreGold = 250,
			scoreSilver = 100,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatleCraft-10",
			visual = "sceneBeatleCraft-10",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 6
				}
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 20
		}, new RecordLevel {
			id = "sceneBeatleCraft-11",
			visual = "sceneBeatleCraft-11",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.FROG, 6
				}
			}),
			scoreGold = 250,
			scoreSilver = 150,
			scoreCooper = 50,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneSpider-1",
			visual = "sceneSpider-1",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 2 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 75,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-2",
			visual = "sceneSpider-2",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.WATERMELON, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 4 }, { Match3Item.Type.FROG, 2
				}
			}),
			scoreGold = 80,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-3",
			visual = "sceneSpider-3",
			steps = 10,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 5 }
			}),
			scoreGold = 145,
			scoreSilver = 75,
			scoreCooper = 20,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneSpider-4",
			visual = "sceneSpider-4",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 4 }, { Match3Item.Type.FROG, 2
				}
			}),
			scoreGold = 75,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-5",
			visual = "sceneSpider-5",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 2 }, { Match3Item.Type.FROG, 1
				}
			}),
			scoreGold = 100,
			scoreSilver = 50,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-6",
			visual = "sceneSpider-6",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 4 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 150,
			scoreSilver = 75,
			scoreCooper = 20,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-7",
			visual = "sceneSpider-7",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 4 }, { Match3Item.Type.STRAWBERRY, 2
				}
			}),
			scoreGold = 150,
			scoreSilver = 75,
			scoreCooper = 25,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-8",
			visual = "sceneSpider-8",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.STRAWBERRY, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 6 }
			}),
			scoreGold = 150,
			scoreSilver = 75,
			scoreCooper = 25,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-9",
			visual = "sceneSpider-9",
			steps = 17,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CATERPILLAR, 4 }, { Match3Item.Type.STRAWBERRY, 4
				}
			}),
			scoreGold = 200,
			scoreSilver = 100,
			scoreCooper = 25,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneSpider-10",
			visual = "sceneSpider-10",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BOSS_CAT, 1 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 50,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneDirt-0",
			visual = "sceneDirt-0",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 16 }
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 10,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneDirt-1",
			visual = "sceneDirt-1",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.LEAF
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 32 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneDirt-2",
			visual = "sceneDirt-2",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 26 }
			}),
			scoreGold = 200,
			scoreSilver = 175,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneDirt-3",
			visual = "sceneDirt-3",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 48 }
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneDirt-4",
			visual = "sceneDirt-4",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 16 }, { Match3Item.Type.FROG, 2
				}
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneDirt-5",
			visual = "sceneDirt-5",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.LEAF
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 32 }, { Match3Item.Type.FROG, 4
				}
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneDirt-6",
			visual = "sceneDirt-6",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 26 }, { Match3Item.Type.FROG, 6
				}
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneDirt-7",
			visual = "sceneDirt-7",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 22 }, { Match3Item.Type.CATERPILLAR, 2
				}
			}),
			scoreGold = 140,
			scoreSilver = 100,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneDirt-8",
			visual = "sceneDirt-8",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 16 }, { Match3Item.Type.CATERPILLAR, 4
				}
			}),
			scoreGold = 180,
			scoreSilver = 100,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneDirt-9",
			visual = "sceneDirt-9",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CELL_GRASS_1, 32 }, { Match3Item.Type.CATERPILLAR, 4
				}
			}),
			scoreGold = 230,
			scoreSilver = 100,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneFlower-0",
			visual = "sceneFlower-0",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 3 }
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-1",
			visual = "sceneFlower-1",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 6 }
			}),
			scoreGold = 150,
			scoreSilver = 100,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-2",
			visual = "sceneFlower-2",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.SQUASH, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 6 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-3",
			visual = "sceneFlower-3",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.SQUASH, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.FLOWER, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-4",
			visual = "sceneFlower-4",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-5",
			visual = "sceneFlower-5",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 2 }, { Match3Item.Type.CELL_GRASS_1, 22
				}
			}),
			scoreGold = 250,
			scoreSilver = 200,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-6",
			visual = "sceneFlower-6",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.SQUASH, Match3Item.Type.LEAF, Match3Item.Type.EGGPLANT
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 3 }, { Match3Item.Type.CELL_GRASS_1, 32
				}
			}),
			scoreGold = 200,
			scoreSilver = 100,
			scoreCooper = 10,
			combs_count = 2
		}, new RecordLevel {
			id = "sceneFlower-7",
			visual = "sceneFlower-7",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.EGGPLANT, Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.STRAWBERRY
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.KROT_GROUND, 4 }, { Match3Item.Type.CELL_GRASS_1, 20
				}
			}),
			scoreGold = 150,
			scoreSilver = 40,
			scoreCooper = 10,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-8",
			visual = "sceneFlower-8",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.KROT_GROUND, 2
				}
			}),
			scoreGold = 200,
			scoreSilver = 100,
			scoreCooper = 50,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneFlower-9",
			visual = "sceneFlower-9",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.EGGPLANT, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.CRAFT, 4 }, { Match3Item.Type.KROT_GROUND, 4
				}
			}),
			scoreGold = 230,
			scoreSilver = 200,
			scoreCooper = 50,
			combs_count = 4
		}, new RecordLevel {
			id = "sceneHidden-0",
			visual = "sceneHidden-0",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.UNDERGROUND_DOOR, 2 }
			}),
			scoreGold = 190,
			scoreSilver = 70,
			scoreCooper = 10,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneHidden-1",
			visual = "sceneHidden-1",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.UNDERGROUND_DOOR, 4 }
			}),
			scoreGold = 230,
			scoreSilver = 190,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneHidden-2",
			visual = "sceneHidden-2",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.UNDERGROUND_DOOR, 4 }
			}),
			scoreGold = 200,
			scoreSilver = 150,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneHidden-3",
			visual = "sceneHidden-3",
			steps = 25,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.UNDERGROUND_DOOR, 5 }
			}),
			scoreGold = 230,
			scoreSilver = 180,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneHidden-4",
			visual = "sceneHidden-4",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.LEAF, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.UNDERGROUND_DOOR, 6 }
			}),
			scoreGold = 230,
			scoreSilver = 180,
			scoreCooper = 50,
			combs_count = 3
		}, new RecordLevel {
			id = "sceneHidden-5",
			visual = "sceneHidden-5",
			steps = 30,
			items = new List<Match3Item.Type> { Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.EGGPLANT, Match3Item.Type.WATERMELON
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.UNDERGROUND_DOOR, 2 }, { Match3Item.Type.CATERPILLAR, 4
				}
			}),
			scoreGold = 230,
			scoreSilver = 180,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneColored-1",
			visual = "sceneColored-1",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.EGGPLANT, Match3Item.Type.FLOWER, Match3Item.Type.SQUASH, Match3Item.Type.STRAWBERRY, Match3Item.Type.PUMPKIN
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BEATLE_RED, 4 }, { Match3Item.Type.BEATLE_GREEN, 1
				}
			}),
			scoreGold = 150,
			scoreSilver = 130,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneColored-2",
			visual = "sceneColored-2",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.FLOWER
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BEATLE_RED, 6 }, { Match3Item.Type.BEATLE_GREEN, 6
				}
			}),
			scoreGold = 150,
			scoreSilver = 130,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneColored-3",
			visual = "sceneColored-3",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.EGGPLANT, Match3Item.Type.FLOWER, Match3Item.Type.PUMPKIN, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BEATLE_RED, 7 }, { Match3Item.Type.BEATLE_GREEN, 7
				}
			}),
			scoreGold = 150,
			scoreSilver = 130,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneColored-4",
			visual = "sceneColored-4",
			steps = 15,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BEATLE_RED, 6 }, { Match3Item.Type.BEATLE_GREEN, 3
				}
			}),
			scoreGold = 200,
			scoreSilver = 175,
			scoreCooper = 50,
			combs_count = 5
		}, new RecordLevel {
			id = "sceneColored-5",
			visual = "sceneColored-5",
			steps = 20,
			items = new List<Match3Item.Type> { Match3Item.Type.WATERMELON, Match3Item.Type.FLOWER, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH
			},
			goalScore = new Match3Score (new Dictionary<Match3Item.Type, int> { { Match3Item.Type.BEATLE_RED, 6 }, { Match3Item.Type.BEATLE_GREEN, 3
				}
			}),
			scoreGold = 220,
			scoreSilver = 200,
			scoreCooper = 50,
			combs_count = 5
		} };

	/// <summary>
	/// Empty because the class keeps all its data in static fields; creating an instance changes
	/// nothing the static methods read.
	/// </summary>
	public LEVELS () {
	}

	/// <summary>
	/// Hands back the live array itself, not a copy, so a caller that writes into it changes the
	/// table for every other method. After CutLevels the returned array contains null slots past
	/// the kept levels, and after a later cut or restore the reference the caller holds is no
	/// longer the one the lookups use.
	/// </summary>
	public static RecordLevel[] GetLevels () {
		return levels;
	}

	/// <summary>
	/// Returns the record at a zero-based position, or null when the position lies outside the
	/// current array. For instance GetLevel(0) gives the "scene1-1" record, while GetLevel(-1) or
	/// GetLevel(95) gives null.
	/// </summary>
	public static RecordLevel GetLevel (int n) {
		// The range is checked against the current array, whose length CutLevels keeps unchanged;
		// after CutLevels(10), GetLevel(10) passes this check and still returns null because that
		// slot is empty.
		if (n >= 0 && n < levels.Length) {
			return levels [n];
		}
		return null;
	}

	/// <summary>
	/// Finds a record by id with a linear scan in table order. The == operator on strings compares
	/// their characters ordinally and case-sensitively, so "Scene1-1" does not match "scene1-1".
	/// The first matching record wins, and null comes back when none matches.
	/// </summary>
	public static RecordLevel GetLevel (string level_id) {
		foreach (RecordLevel level in levels) {
			// The null test skips the empty slots that CutLevels leaves at the tail, so ids of cut
			// levels are not found while a cut is in force.
			if (level != null && level.id == level_id) {
				return level;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the record that follows the given id in table order. For "scene1-1" at index 0 it
	/// returns the record at index 1, "scene1-2". The last record, an unknown id and a null slot
	/// all lead to null.
	/// </summary>
	public static RecordLevel GetNextLevel (string level_id) {
		int i;
		// The loop stops before the last index so that i + 1 always stays inside the array; the
		// last record is therefore never matched, which is how it gets no successor.
		for (i = 0; i < levels.Length - 1; i++) {
			if (levels [i] != null && levels [i].id == level_id) {
				// After CutLevels(n), asking for the successor of the last kept level reads slot
				// n, which is empty, so the caller gets null there as well.
				return levels [i + 1];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the record just before the given id in table order. For "scene1-2" it returns
	/// "scene1-1"; for the first record or an id that is not present it returns null.
	/// </summary>
	public static RecordLevel GetPreviousLevel (string level_id) {
		// Starting at 1 keeps i - 1 at zero or above and is why the first record, which has no
		// predecessor, is never matched.
		for (int i = 1; i < levels.Length; i++) {
			if (levels [i] != null && levels [i].id == level_id) {
				return levels [i - 1];
			}
		}
		return null;
	}

	/// <summary>
	/// Gives the zero-based position of the record with this id, using the same ordinal string
	/// comparison as GetLevel, or -1 when no record has it. IsFreeLevel(string) feeds this result
	/// straight into its numeric overload.
	/// </summary>
	public static int GetLevelIndex (string level_id) {
		for (int i = 0; i < levels.Length; i++) {
			if (levels [i] != null && levels [i].id == level_id) {
				return i;
			}
		}
		// -1 is the only value that signals a missing id; callers that use the result as an index
		// must check for it.
		return -1;
	}

	/// <summary>
	/// Works like the id lookup but compares the visual field, so it serves callers that hold a
	/// scene name rather than a level id. The first match in table order wins, null slots are
	/// skipped, and null comes back when nothing matches.
	/// </summary>
	public static RecordLevel GetLevelByVisual (string visual) {
		foreach (RecordLevel level in levels) {
			if (level != null && level.visual == visual) {
				return level;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the level the player has reached: the first index whose predecessor has at least one
	/// star in ACCOUNT while it has none itself. For example, if the records at 0 and 1 have stars
	/// and the one at 2 has none, the result is 2. With a gap, where 0 has stars, 1 none and 2
	/// some, the first boundary wins and the result is 1. When the last slot has stars and no
	/// earlier boundary was found, the last index comes back. When no boundary is found at all, as
	/// when the first level has no stars yet, the result is 0.
	/// </summary>
	public static int GetLastLevelIndex () {
		// Starts at 1 because each step compares a record with the one before it; index 0 is only
		// reached through the fallback at the end.
		for (int i = 1; i < levels.Length; i++) {
			// Skips the empty tail left by CutLevels. Filled slots in a cut array are always a run
			// starting at index 0, so when slot i is filled, slot i - 1 is filled too and the
			// predecessor lookup below has a record to read.
			if (levels [i] != null) {
				// The current level's stars are read once and reused by both tests below.
				int s_current = ACCOUNT.GetStars (levels [i].id);
				// A completed predecessor followed by an uncompleted level marks the frontier of
				// progress, so its index is returned at once.
				if (ACCOUNT.GetStars (levels [i - 1].id) > 0 && s_current < 1) {
					return i;
				}
				// Only tested on the final slot: if that level has stars and no frontier was found
				// before it, the player has completed the whole table and the last index is the
				// answer.
				if (i == levels.Length - 1 && s_current > 0) {
					return i;
				}
			}
		}
		// Reached when no frontier exists, for example when no level has stars yet, so progress
		// falls back to the first level.
		return 0;
	}

	/// <summary>
	/// Returns the record at the index GetLastLevelIndex computes. That index is never negative, so
	/// this always goes through GetLevel, which still returns null if the slot is empty, as happens
	/// after CutLevels(0) leaves every slot null.
	/// </summary>
	public static RecordLevel GetLastLevel () {
		int n = GetLastLevelIndex ();
		if (n >= 0) {
			return GetLevel (n);
		}
		return null;
	}

	/// <summary>
	/// Counts the records that have at least one star in ACCOUNT. Null slots are skipped, so while
	/// a cut is in force only the kept levels are counted. The count does not depend on table
	/// order, and gaps in progress still count every completed level.
	/// </summary>
	public static int GetCompleteLevelsCount () {
		int n = 0;
		foreach (RecordLevel level in levels) {
			// The null test must come first, because reading level.id on an empty slot would
			// throw.
			if (level != null && ACCOUNT.GetStars (level.id) > 0) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// Returns the length of the current array. Because CutLevels keeps the full length and fills
	/// the tail with null, this stays 95 after a cut and is not the number of levels that can be
	/// found.
	/// </summary>
	public static int GetLevelsCount () {
		return levels.Length;
	}

	/// <summary>
	/// Cuts the table at the last value in ACCOUNT.FREE_LEVELS_COUNTS, taking that value as a count
	/// of levels to keep. FREE_LEVELS_COUNTS must have at least one element, or indexing Length - 1
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static void CutLevels () {
		int id_level = ACCOUNT.FREE_LEVELS_COUNTS [ACCOUNT.FREE_LEVELS_COUNTS.Length - 1];
		CutLevels (id_level);
	}
	/// <summary>
	/// Keeps only the first n levels visible to the lookups. The array keeps its full length, with
	/// null in every slot from n onward.
	/// </summary>
	public static void CutLevels (int n) {
		// When n is at or above the current length, nothing changes, so an earlier cut stays in
		// force; only RestoreLevels brings back the full table.
		if (n < levels.Length) {
			// The full table is saved only on the first cut, so a second cut with a larger n still
			// finds the levels that the first cut removed.
			if (levelsBuff == null) {
				levelsBuff = levels;
			}
			// The new array has the same length as the full table, which is why GetLevelsCount and
			// GetLevel's range check still see the full size.
			levels = new RecordLevel[levelsBuff.Length];
			// Copies record references, so the kept slots share the same RecordLevel objects as
			// the buffer. For example, CutLevels(10) fills slots 0 to 9 and leaves slots 10 to 94
			// null. A negative n copies nothing and leaves every slot null.
			for (int i = 0; i < n; i++) {
				levels [i] = levelsBuff [i];
			}
		}
	}

	/// <summary>
	/// Puts the saved full table back as the live array. Before any cut the buffer is null and this
	/// does nothing. The buffer is kept afterwards, so the live array and the buffer then share one
	/// array until the next cut makes a new one.
	/// </summary>
	public static void RestoreLevels () {
		if (levelsBuff != null) {
			levels = levelsBuff;
		}
	}

	/// <summary>
	/// Looks up the position of the id and applies the numeric test to it. An id that is not found
	/// gives -1, which the numeric overload then tests as if it stood before the first level.
	/// </summary>
	public static bool IsFreeLevel (string id) {
		int index = GetLevelIndex (id);
		return IsFreeLevel (index);
	}

	/// <summary>
	/// A level counts as free when some threshold in ACCOUNT.FREE_LEVELS_COUNTS has been reached by
	/// ACCOUNT.GetLevelsUnlocked() and the level's one-based position is within that threshold. For
	/// example, if one threshold is 10 and GetLevelsUnlocked returns 12, index 9, the tenth level,
	/// passes, while index 10 is free only if a larger threshold that is also unlocked covers it.
	/// </summary>
	public static bool IsFreeLevel (int index) {
		// Thresholds are checked in array order and the first one that passes ends the search with
		// true.
		for (int i = 0; i < ACCOUNT.FREE_LEVELS_COUNTS.Length; i++) {
			int id_level = ACCOUNT.FREE_LEVELS_COUNTS [i];
			// index + 1 turns the zero-based position into a one-based level number, so it can be
			// compared with id_level, which is read as a count of levels. GetLevelsUnlocked is
			// called anew for each threshold.
			if (ACCOUNT.GetLevelsUnlocked () >= id_level && index + 1 <= id_level) {
				return true;
			}
		}
		// False when no threshold passes, including when FREE_LEVELS_COUNTS is empty.
		return false;
	}

	/// <summary>
	/// Returns the person type stored on the level with this id, or Match3Item.Type.NONE when no
	/// level has that id. Ids that are cut from the table are not found either, so they also give
	/// NONE. Records that never set person return whatever default RecordLevel gives that field.
	/// </summary>
	public static Match3Item.Type GetLevelPersonAward (string level_id) {
		RecordLevel level = LEVELS.GetLevel (level_id);
		if (level != null) {
			return level.person;
		}
		return Match3Item.Type.NONE;
	}
}
