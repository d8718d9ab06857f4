/*
 * Keeps the game's localized text table: a built-in array of StringLocalized entries which, at
 * construction, may be replaced by the array the inherited LoadAndSave returns for
 * "0-localizations.xml", with the built-in array kept as a fallback. One instance lives in a
 * static field. It is created by the first call to GetStrings, getStringLoc or LoadLocalizations,
 * and all three work through it. getStringLoc searches the active table and then the fallback,
 * matching on key or English text, and otherwise returns a new entry that echoes the key.
 * LoadLocalizations gives ApplyDictionary to four LocalizationLoader objects, one per language.
 * Each call to ApplyDictionary merges a key-to-text dictionary into the active table and then
 * writes that language's texts out as a "{key, text}" file.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The class derives from XMLStoreClass, which supplies LoadAndSave and getPath. Its instance state
/// is two arrays. strs is the table that every lookup, merge and export uses. strsHardcoded is the
/// built-in fallback. The static methods all share the one instance held in record.
/// </summary>
[System.Serializable]
public class RecordLocalization : XMLStoreClass
{
    /// <summary>
    /// Russian-only description shared by the KROSH, NUSHA and EZHIK "-about" entries. Because it
    /// is a const, editing it changes all three entries at once. Those entries have no en text, so
    /// getStringLoc can find them only by key.
    /// </summary>
    private const string str_pers1 = "Можно получить в награду за игру три-в-ряд.";
    /// <summary>
    /// Russian-only description shared by the BARASH, PIN, KAR, LOS, SOVA and BIBI "-about"
    /// entries, so editing it changes all six at once. Like str_pers1, it leaves those entries
    /// without English text, so they can only be found by key.
    /// </summary>
    private const string str_pers2 = "Может появиться при сборе комбинации предметов на поле игры три-в-ряд или можно получить в награду";
    /// <summary>
    /// Holds the built-in table only after LoadAndSave returned a non-null array. Otherwise it
    /// stays null and getStringLoc skips its second search. ApplyDictionary never updates it and
    /// GetTexts never exports it, so downloaded texts never reach entries that are found only here.
    /// </summary>
    private StringLocalized[] strsHardcoded;
    /// <summary>
    /// The field initializer for strs runs before this body, so strs already holds the full
    /// built-in table when it is handed to LoadAndSave. The constructor is public, so other code
    /// can create more instances, each calling LoadAndSave again. The static methods ignore such
    /// instances and use only record.
    /// </summary>
    public RecordLocalization()
    {
        // The built-in table and the constant file name are passed to the inherited LoadAndSave.
        // The object it returns is cast to a StringLocalized array; how it reads or writes the
        // file is up to XMLStoreClass.
        StringLocalized[] loadedStrs = (StringLocalized[])LoadAndSave(strs, FileName());
        // A null result leaves strs as the built-in table and strsHardcoded as null, so there is
        // only one table to search.
        if (loadedStrs != null)
        {
            // This must run before strs is overwritten. Swapping the two assignments would leave
            // both fields pointing at the loaded array, and the built-in fallback would be lost.
            strsHardcoded = strs;
            // From here on the loaded array is the active table. Lookups, merges and exports all
            // use it first, and the built-in array is consulted only by getStringLoc after a miss.
            strs = loadedStrs;
        }
    }

    /// <summary>
    /// The single shared instance. It starts as null and is created by whichever of GetStrings,
    /// getStringLoc or LoadLocalizations runs first. Each of them repeats the same null check, so
    /// the constructor, and with it LoadAndSave, runs once per process unless this field is reset.
    /// </summary>
    private static RecordLocalization record = null;
    /// <summary>
    /// Supplies the one file name used by the constructor. It is an instance method but always
    /// returns the same constant, so every instance works with the same file.
    /// </summary>
    private string FileName()
    {
        // A relative name. Any directory it resolves against is decided inside LoadAndSave.
        return "0-localizations.xml";
    }

    /// <summary>
    /// Gives callers the active table itself rather than a new array, so assigning an element
    /// through the result changes what later lookups and exports see. After a file was loaded this
    /// is the loaded array, not the built-in one.
    /// </summary>
    public static StringLocalized[] GetStrings()
    {
        // Lazy creation of the shared instance. Calling this first therefore triggers the
        // constructor's LoadAndSave call.
        if (record == null) record = new RecordLocalization();
        // Returns strs as it is at the moment of the call, including any texts ApplyDictionary has
        // already merged in.
        return record.strs;
    }

    /// <summary>
    /// Looks up one entry by linear search, first in the active table and then in the built-in
    /// fallback. An entry matches when either its key or its en text equals strKey exactly, with
    /// case-sensitive string ==, and the first match in array order wins. For example, "CONTINUE"
    /// returns the TXT_CONTINUE entry because it comes before TXT_BACK, which has the same English
    /// text. "steps" returns the txt_steps entry rather than the one keyed "steps", because
    /// txt_steps appears first and its en is "steps".
    /// </summary>
    public static StringLocalized getStringLoc(string strKey)
    {
        // Same lazy creation as GetStrings, so a lookup before any other call also loads the
        // table.
        if (record == null) record = new RecordLocalization();

        // When strs is null the search moves straight to the fallback instead of throwing.
        if (record.strs != null)
            foreach (StringLocalized str in record.strs)
                    if (str.key == strKey || str.en == strKey) { 
                        // Because en is also compared, a null strKey is equal to the en of any
                        // entry that leaves en unset, such as the Russian-only entries. In that
                        // case the first such entry in the table is returned.
                        return str;
                    }

        // Reached only after the active table had no match. Entries present in the built-in table
        // but absent from a loaded one are still found here, with the same key-or-English rule.
        if (record.strsHardcoded != null)
            foreach (StringLocalized str in record.strsHardcoded)
                if (str.key == strKey || str.en == strKey)
                {
                    // This is a built-in entry that ApplyDictionary never touches, so it carries
                    // only the texts written in the table below.
                    return str;
                }

        // On a miss, a new entry is built on every call; it is not cached or added to either
        // table. Key, en and ru are all set to strKey, so the UI shows the requested key itself.
        // For example, "unknown_key" yields an entry whose English and Russian text are both
        // "unknown_key". The sw and br fields are left unset.
        return new StringLocalized()
        {
            key = strKey,
            en = strKey,
            ru = strKey
        };
    }
    
    
    /// <summary>
    /// Starts one LocalizationLoader per supported language, each given a resource name, a base
    /// address, its Language value and record.ApplyDictionary as the callback. When those loaders
    /// call back is decided inside LocalizationLoader. Calling this again creates four new loaders,
    /// which merge into the same shared table again.
    /// </summary>
    public static void LoadLocalizations()
    {
        // record must exist before record.ApplyDictionary is turned into a delegate. Creating a
        // delegate from an instance method on a null reference throws.
        if (record == null) record = new RecordLocalization();
        // The resource name is built from the enum member name, for example
        // "localization.Russian". ApplyDictionary uses the same ToString result to name its output
        // file, so that language's file becomes "localization.Russian.txt".
        new LocalizationLoader("localization." + Language.Russian.ToString(), "http://www.localization-host.example/superrooms2/data/", Language.Russian, record.ApplyDictionary);
        // The English loader feeds the same table. Its merged texts land in whatever field
        // AddString uses for Language.English.
        new LocalizationLoader("localization." + Language.English.ToString(), "http://www.localization-host.example/superrooms2/data/", Language.English, record.ApplyDictionary);
        // Swedish. Of the built-in entries, only lng_swedish has a Swedish text, so without this
        // loader's data most Swedish lookups depend on what GetString does with the Russian
        // argument.
        new LocalizationLoader("localization." + Language.Swedish.ToString(), "http://www.localization-host.example/superrooms2/data/", Language.Swedish, record.ApplyDictionary);
        // Only these four languages are requested. A Language value without a line here never
        // reaches ApplyDictionary through this method.
        new LocalizationLoader("localization." + Language.Brazilian.ToString(), "http://www.localization-host.example/superrooms2/data/", Language.Brazilian, record.ApplyDictionary);
    }

    /// <summary>
    /// Callback for the loaders. It merges every key of dict into the active table for the given
    /// language and then rewrites that language's export file. Lookups, GetStrings and later
    /// exports all see the merged values, because they share the same strs array.
    /// </summary>
    private void ApplyDictionary(Language language, Dictionary<string, string> dict)
    {
        // A null or empty dictionary skips the merge only. The export below still runs and writes
        // the table's current texts for that language.
        if (dict != null && dict.Keys.Count > 0)
        {
            // Work grows with the number of dictionary keys times the number of table entries,
            // because each key scans the whole table.
            foreach (string key in dict.Keys)
            {
                // Reset for every dictionary key. It records whether at least one table entry had
                // this exact key.
                bool hasKey = false;
                // The scan has no break, so if the table holds the same key more than once, every
                // copy receives the text.
                foreach (StringLocalized str in strs)
                {
                    // Only key is compared here, case-sensitively. Unlike getStringLoc, a
                    // dictionary key equal to some entry's English text does not match.
                    if (str.key == key)
                    {
                        // Set before AddString, so a key counts as known even if AddString ends up
                        // storing nothing.
                        hasKey = true;
                        // The dictionary value is passed together with the language. How it is
                        // stored into the entry is decided by StringLocalized.AddString.
                        str.AddString(dict[key], language);
                    }
                }
                // Unmatched keys are logged once each and then dropped; no new entry is added to
                // the table. hasKey is always false at this point, so the message reads, for
                // example, "k=TXT_NEW has=False: str=" followed by the dictionary's text.
                if (!hasKey)
                    Debug.LogError("k=" + key + " has=" + hasKey + ": str=" + dict[key]);
            }
        }
        // Built after the merge, so the file reflects the dictionary just applied. GetTexts reads
        // through GetStrings, meaning record.strs. That is the same array as this.strs, because
        // the loaders were given record's delegate.
        string aStr = GetTexts(language);
        // getPath comes from the base class and is used as a prefix exactly as returned, with no
        // separator added. For Language.English the file name part is "localization.English.txt".
        string aFName = getPath() + "localization." + language.ToString() + ".txt";
        // Creates the file or overwrites it completely, once per callback. Encoding.UTF8 makes
        // File.WriteAllText start the file with a UTF-8 byte order mark. Any IO exception
        // propagates to whoever invoked this callback.
        System.IO.File.WriteAllText(aFName, aStr, System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Turns the whole active table into one string for a language. Each entry becomes "{key,
    /// text}", entries are separated by a comma and a newline, and newlines inside a text are
    /// escaped so each entry stays on one line.
    /// </summary>
    private string GetTexts(Language language)
    {
        // An empty table returns this empty string unchanged, so the exported file would be empty.
        string res = string.Empty;
        // Goes through the static accessor rather than the instance field. This also creates
        // record if it does not exist yet, which the callback path has already done.
        var array = GetStrings();
        // Entries are written in table order, so the file lists keys in the same order as the
        // active array.
        for (int i = 0; i < array.Length; i++)
        {
            // The separator is written before every entry except the first, which leaves no
            // trailing comma after the last one.
            if (i > 0)
            {
                // With three entries the result looks like "{a, x},\n{b, y},\n{c, z}", where each
                // \n is a real line break.
                res += ",\n";
            }
            // Language.Russian is passed as the second argument for every language, including
            // Russian itself. What GetString returns for an entry that lacks the requested
            // language depends on that method.
            string newStr = array[i].GetString(language, Language.Russian);
            // Only line feeds are handled. Carriage returns, commas and braces inside a text are
            // written as they are.
            if (newStr.Contains("\n"))
            {
                // Replaces each real line break with the two characters backslash and n. The
                // English text of no-time therefore exports as "TIME\nIS OVER!" on a single line.
                newStr = newStr.Replace("\n", "\\n"); 
            }
            // The key is written unescaped, followed by a comma, a space and the text. For
            // English, the TXT_YES entry becomes "{TXT_YES, YES}".
            res += "{" + array[i].key + ", " + newStr + "}";
        }
        // The whole export is built in memory as one string before ApplyDictionary writes it to
        // the file.
        return res;
    }

    /// <summary>
    /// The built-in table. It is created by a field initializer, so it is already filled before the
    /// constructor body runs. It becomes strsHardcoded only if LoadAndSave returns an array. Keys
    /// are compared exactly and case-sensitively, so "TXT_EXIT" would not find "Txt_Exit". Many
    /// entries set only ru, which leaves them unreachable by English text in getStringLoc. The item
    /// entries take their keys from Match3Item.Type and ToolType member names plus "-about" or
    /// "-name", so renaming an enum member changes the key. Markers such as # and % are stored
    /// literally; this class never replaces them.
    /// </summary>
    StringLocalized[] strs = new StringLocalized[]{
        new StringLocalized(){key="lng_english",en="english (beta)",ru="english (beta)"},
        new StringLocalized(){key="lng_russian",en="русский",ru="русский"},
        new StringLocalized(){key="lng_swedish",sw="svenska (beta)", en="svenska (beta)"},
        new StringLocalized(){key="lng_portugues",br="portugues (beta)",en="portugues (beta)"},
        

		//others

		new StringLocalized(){key="collection_cracker_title",ru="Набор взломщика"},
		new StringLocalized(){key="collection_crystall_title",ru="Кристальная россыпь"},
		new StringLocalized(){key="collection_eyes_title",ru="Всевидящее око"},
		new StringLocalized(){key="collection_beatles_title",ru="Ливерпульский набор"},
		new StringLocalized(){key="collection_spiders_title",ru="Пауковедение"},
		new StringLocalized(){key="collection_hidden_title",ru="Древние раскопки"},
		new StringLocalized(){key="collection_craft_title",ru="Волшебные руны"},
		new StringLocalized(){key="collection_flower_title",ru="Бронзовые цветы"},
		new StringLocalized(){key="collection_moon_title",ru="Лунные алмазы"},
		new StringLocalized(){key="collection_gems_title",ru="Самоцветы"},

		new StringLocalized(){key="life_max",en="max.",ru="макс."},
		new StringLocalized(){key="music",en="music",ru="музыка"},
		new StringLocalized(){key="sound",en="sound",ru="звук"},
		new StringLocalized(){key="settings",en="settings",ru="настройки"},
		new StringLocalized(){key="for",en="for",ru="за"},
		new StringLocalized(){key="txt_required",en="required",ru="требуется"},
		new StringLocalized(){key="txt_found",en="found",ru="найдено"},
		new StringLocalized(){key="TXT_QUIT_GAME",en="QUIT THE GAME",ru="ВЫЙТИ ИЗ ИГРЫ"},
		new StringLocalized(){key="TXT_QUIT_GAME_MSG",en="Do really want to quit the game?",ru="Неужели ты в самом деле хочешь вот так всё бросить и выйти из игры?"},

		new StringLocalized(){key="TXT_START",en="START",ru="НАЧАТЬ"},
		new StringLocalized(){key="TXT_DO",en="DO IT",ru="ВЫПОЛНИТЬ"},
		new StringLocalized(){key="TXT_READY",en="READY",ru="ГОТОВО"},
		new StringLocalized(){key="TXT_YES",en="YES",ru="ДА"},
		new StringLocalized(){key="TXT_NO",en="NO",ru="НЕТ"},

		new StringLocalized(){key="TXT_REPLAY",en="REPLAY",ru="ЕЩЁ РАЗ"},
		new StringLocalized(){key="TXT_CONTINUE",en="CONTINUE",ru="ПРОДОЛЖИТЬ"},
		new StringLocalized(){key="TXT_EXTRA_STEPS",en="+5 STEPS for",ru="+5 ШАГОВ за"},
		new StringLocalized(){key="Txt_Exit",en="Quit the game?",ru="Хочешь выйти из игры?"},
		new StringLocalized(){key="TXT_WIN",en="WONDERFUL!",ru="ОТЛИЧНО!"},
		new StringLocalized(){key="TXT_FAIL",en="YOU FAILED",ru="ПОБЕДА БЫЛА ТАК БЛИЗКА..."},

		new StringLocalized(){key="TXT_NOLIFE_TITLE",en="NOT ENOUGH ENERGY!",ru="НЕ ХВАТАЕТ СИЛ ДЛЯ ИГРЫ!"},
		new StringLocalized(){key="TXT_NOLIFE_TEXT",en="Please wait some time or restore energy by candies",ru="Подожди немного или восстанови силы за монеты"},
		new StringLocalized(){key="TXT_RESTORE_LIFE",en="RESTORE ENERGY for",ru="ВЕРНУТЬ СИЛЫ за"},
		new StringLocalized(){key="TXT_RESTORE_LIFE_ADS",en="GET LIFE FOR ADVERTISEMENT",ru="ПОЛУЧИТЬ ЖИЗНЬ ЗА РЕКЛАМУ"},

		new StringLocalized(){key="TXT_EARN_LIFE",en="EARN ENERGY",ru="ВЕРНУТЬ СИЛЫ БЕСПЛАТНО"},
		new StringLocalized(){key="TXT_GIVEUP",en="GIVEUP",ru="СДАТЬСЯ"},
		new StringLocalized(){key="TXT_BACK",en="CONTINUE",ru="ПРОДОЛЖИТЬ"},
		new StringLocalized(){key="TXT_NEXT",en="NEXT",ru="ДАЛЬШЕ"},
		new StringLocalized(){key="TXT_TASK_COMPLETE",en="COMPLETE",ru="ЗАДАНИЕ ВЫПОЛНЕНО"},
		new StringLocalized(){key="TXT_LEVEL_COMPLETE",en="LEVEL COMPLETE",ru="УРОВЕНЬ ПРОЙДЕН"},
		new StringLocalized(){key="TXT_LEVEL",en="LEVEL",ru="УРОВЕНЬ"},
		new StringLocalized(){key="TXT_OK",en="OK",ru="OK"},
		new StringLocalized(){key="TXT_TAKE",en="TAKE",ru="ЗАБРАТЬ"},
		new StringLocalized(){key="TXT_DETAILS",en="DETAILS",ru="ПОДРОБНЕЕ"},

		new StringLocalized(){key="lost",en="lost",ru="потеряно"},
		new StringLocalized(){key="time",en="time",ru="время"},
		new StringLocalized(){key="mistakes",en="mistakes",ru="ошибки"},
		new StringLocalized(){key="missed",en="missed",ru="пропущено"},
		new StringLocalized(){key="injuries",en="injuries",ru="ушибы"},
		new StringLocalized(){key="overtake",en="overtake",ru="отрыв"},

		new StringLocalized(){key="day",en="d.",ru="д."},
		new StringLocalized(){key="hour",en="h.",ru="ч."},
		new StringLocalized(){key="min",en="min",ru="мин"},
		new StringLocalized(){key="sec",en="sec",ru="сек"},
		new StringLocalized(){key="days",en="d",ru="д"},
		new StringLocalized(){key="hours_short",en="h",ru="ч"},
		new StringLocalized(){key="mins_short",en="m",ru="м"},
		new StringLocalized(){key="secs",en="sec",ru="сек"},
		new StringLocalized(){key="days_long_1",en="day",ru="день"},
		new StringLocalized(){key="days_long_2",en="days",ru="дня"},
		new StringLocalized(){key="days_long_3",en="days",ru="дней"},
		new StringLocalized(){key="hours_long_1",en="hour",ru="час"},
		new StringLocalized(){key="hours_long_2",en="hours",ru="часа"},
		new StringLocalized(){key="hours_long_3",en="hours",ru="часов"},
		new StringLocalized(){key="mins_long",en="min",ru="мин"},
		new StringLocalized(){key="secs_long",en="seconds",ru="секунд"},
		new StringLocalized(){key="no",en="no",ru="нет"},

		new StringLocalized(){key="score",en="score",ru="баллы"},
		new StringLocalized(){key="txt_steps",en="steps",ru="ходов"},

		new StringLocalized(){key="txt_no_energy",en="You don't have # energy points to do this action! Play match3 to earn energy points!",ru="Не хватает # очков энергии, чтобы выполнить действие! Чтобы заработать очки играйте в три-в-ряд!"},
		new StringLocalized(){key="txt_replay_loc_title",en=string.Empty,ru="ПЕРЕИГРАТЬ"},
		new StringLocalized(){key="txt_replay_loc_message",en=string.Empty,ru="Вы действительно хотите переиграть заново этот уровень? Не переживайте, ваш игровой прогресс сохранится, вы просто сможете выполнить все действия ещё раз."},
		new StringLocalized(){key="txt_get_special",en=string.Empty,ru="энергию можно получить играя в игру три-в-ряд"},
		new StringLocalized(){key="txt_get_ingame",en="you can get coins in bank",ru="монеты можно купить в банке"},
		
		new StringLocalized(){key="no-energy",en="NOT ENOUGHT\nENERGY!",ru="НЕ ХВАТАЕТ\nЭНЕРГИИ!"},
		new StringLocalized(){key="no-time",en="TIME\nIS OVER!",ru="ВРЕМЯ\nЗАКОНЧИЛОСЬ!"},
		new StringLocalized(){key="no-steps",en="STEPS\nIS OVER!",ru="ХОДЫ\nКОНЧИЛИСЬ!"},
		new StringLocalized(){key="buy-level",en="OPEN LEVEL\nFOR COINS",ru="ОТКРЫТЬ УРОВЕНЬ\nЗА МОНЕТЫ"},

		new StringLocalized(){key="no-money",en="Not enought money!",ru="Не хватает денег!"},
		new StringLocalized(){key="buy",en="buy",ru="купи"},
		new StringLocalized(){key="steps",en="steps",ru="ходов"},
		new StringLocalized(){key="at",en="at",ru="через"},

		new StringLocalized(){key="nomoney",en="NOT ENOUGHT\nCOINS!",ru="НЕ ХВАТАЕТ\nМОНЕТ!"},
		new StringLocalized(){key="no_ingame",en="NOT ENOUGHT\nCOINS!",ru="НЕ ХВАТАЕТ\nМОНЕТ!"},
		new StringLocalized(){key="no_special",en="NOT ENOUGHT\nENERGY!",ru="НЕ ХВАТАЕТ\nЭНЕРГИИ!"},

		new StringLocalized(){key="txt_buy",en="BUY",ru="КУПИТЬ"},
		new StringLocalized(){key="txt_buy_for",en="buy for",ru="купить за"},
		
		new StringLocalized(){key="buy-chest-submitt",en="OPEN NOW\nFOR",ru="ОТКРЫТЬ\nСЕЙЧАС ЗА"},
		new StringLocalized(){key="open_chest_for",en="Open the chest now for",ru="Открыть сундук сейчас за"},
		new StringLocalized(){key="chest-COOPER",en="COPPER CHEST",ru="МЕДНЫЙ СУНДУК"},
		new StringLocalized(){key="chest-SILVER",en="SILVER CHEST",ru="СЕРЕБРЯНЫЙ СУНДУК"},
		new StringLocalized(){key="chest-GOLDEN",en="GOLDEN CHEST",ru="ЗОЛОТОЙ СУНДУК"},
		new StringLocalized(){key="chest-COOPER-about",en="Holds coins.",ru="Внутри монеты."},
		new StringLocalized(){key="chest-SILVER-about",en="Holds coins and energy.",ru="Внутри монеты и энергия."},
		new StringLocalized(){key="chest-GOLDEN-about",en="Holds a booster.",ru="Внутри усилитель."},
		new StringLocalized(){key="home-will-open",en="coming soon",ru="скоро"},
		
		new StringLocalized(){key="buymoney",en="BUY COINS",ru="КУПИТЬ МОНЕТЫ"},
		new StringLocalized(){key="congratulation",en="CONGRATULATION!",ru="ПОЗДРАВЛЯЕМ!"},
		new StringLocalized(){key="TXT_LOADING",en="LOADING...",ru="ЗАГРУЗКА..."},
		new StringLocalized(){key="TXT_BANK",en="BANK",ru="БАНК"},

        new StringLocalized(){key="txt_reward",ru="награда"},
        new StringLocalized(){key="info-additional",en="You can buy\nadditional:",ru="Вы можете купить\nдополнительно:"},

		new StringLocalized(){key="info-openlevel",en="Cost for\nunlock level:",ru="Стоимость\nразблокирования:"},

		new StringLocalized(){key="you_missed",en="You missed",ru="Вам не хватает"},
		new StringLocalized(){key="coins",en="coins",ru="монет"},

		new StringLocalized(){key="task-default",en="You have to find all letters and pick up the spell in\n % ",ru="Необходимо найти все буквы,\nа затем в течение\n % \nподобрать заклинание."},

        new StringLocalized(){key="TXT_TOOLS",en="ITEMS",ru="ПРЕДМЕТЫ"},
        new StringLocalized(){key="TXT_BOOSTERS",en="BOOSTERS",ru="УСИЛИТЕЛИ"},
        new StringLocalized(){key="TXT_COLLECTIONS",en="COLLECTIONS",ru="КОЛЛЕКЦИИ"},
        new StringLocalized(){key="txt_set_items",ru="собери необходимые для коллекции предметы"},
        new StringLocalized(){key="txt_set_rewards",ru="награда за сбор коллекции"},
        new StringLocalized(){key="TXT_SET_AVAILABLE",ru="доступна новая коллекция"},
        new StringLocalized(){key="txt_set_rules",ru="собери нужные предметы за указанное время и получи награду!"},
        new StringLocalized(){key="txt_set_lock_level",ru="доступно с # уровня три-в-ряд",en="available on # level match-3"},
        new StringLocalized(){key="txt_set_lock_loc",ru="доступно на уровне #",en="available on location #"},
        new StringLocalized(){key="txt_set_complete",ru="коллекция собрана"},
        new StringLocalized(){key="txt_set_received",ru="награда получена"},
        new StringLocalized(){key="txt_set_failed",ru="вы не успели собрать коллекцию вовремя"},
        new StringLocalized(){key="txt_set_lost",ru="награда потеряна"},

        //tutor
        new StringLocalized(){key="txt_tutor1_step1",en="PRESS BUSTER TO SELECT IT",ru="НАЖМИ НА УСИЛИТЕЛЬ, ЧТОБЫ ВЫБРАТЬ ЕГО"},
        new StringLocalized(){key="txt_tutor1_step2",en="SELECT PLACE TO SET BOOSTER",ru="УКАЖИ МЕСТО, КУДА ПОСТАВИТЬ УСИЛИТЕЛЬ"},
        new StringLocalized(){key="txt_tutor1_step3",en="PRESS THE BOOSTER AND DRAG IT TO THE SHOT DIRECTION",ru="НАЖМИ ПАЛЬЦЕМ НА УСИЛИТЕЛЬ И ОТТЯНИ ЕГО В СТОРОНУ, В КОТОРУЮ НАДО ВЫСТРЕЛИТЬ"},

        //localPush

		new StringLocalized(){key="notify-life-title",en="Life restored!",ru="Силы восстановлены!"},
		new StringLocalized(){key="notify-life-info",en="You are full of forces and can continue game!",ru="Теперь ты полон сил и можешь продолжить игру!"},
		
		new StringLocalized(){key="notify-chest-title",en="New gift is available!",ru="Доступен новый подарок!"},

		new StringLocalized(){key="notify-day1-title",ru="Тебя не было целый день!"},
		new StringLocalized(){key="notify-day1-info",ru="Ты отсутствовал почти сутки! Скорее возвращайся, нам срочно нужна твоя помощь!\n(Братья S и D)"},

		new StringLocalized(){key="notify-day3-title",ru="Прошло уже 3 дня!"},
		new StringLocalized(){key="notify-day3-info",ru="Ситуация в парке развлечений складывается не лучшим образом! Надежда только на тебя!\n(Братья S и D)"},

		new StringLocalized(){key="notify-day7-title",ru="Тебя слишком давно не было!"},
		new StringLocalized(){key="notify-day7-info",ru="Прошло очень много времени, но без твоей помощи мы не можем сдвинуться с места в нашем рассладовании! Скорее возвращайся!\n(Братья S и D)"},

        new StringLocalized(){key="notify-collection-title",ru="Время сбора коллекции заканчивается!"},
        new StringLocalized(){key="notify-collection-info",ru="У тебя осталось совсем мало времени, чтобы собрать коллекцию #! Поспеши, ещё есть шанс успеть!"},

        new StringLocalized(){key="harvest",en="harvest",ru="собрать"},
        new StringLocalized(){key="kill",en="kick off",ru="прогнать"},
        new StringLocalized(){key="craft",en="pull",ru="вытащить"},

        new StringLocalized(){key=Match3Item.Type.KROSH.ToString(), en="Triad Cross Strike", ru="Тройной крестовой удар"},
        new StringLocalized(){key=Match3Item.Type.EZHIK.ToString(), en="Color Bomb", ru="Цветовая бомба"},
        new StringLocalized(){key=Match3Item.Type.NUSHA.ToString(), en="Triad Doubleside Strike", ru="Тройной двусторонний удар"},
        new StringLocalized(){key=Match3Item.Type.BARASH.ToString(), en="Linear Strike", ru="Линейный удар"},
        new StringLocalized(){key=Match3Item.Type.LOS.ToString(), en="Triad Strike", ru="Тройной удар"},
        new StringLocalized(){key=Match3Item.Type.KAR.ToString(), en="Cross Strike", ru="Крестовой удар"},
        new StringLocalized(){key=Match3Item.Type.SOVA.ToString(), en="Witch Hummer", ru="Молот Ведьм"},
        new StringLocalized(){key=Match3Item.Type.PIN.ToString(), en="Doubleside Strike", ru="Двусторонний удар"},
        new StringLocalized(){key=Match3Item.Type.BIBI.ToString(), en="Bomb 3x3", ru="Бомба 3х3"},

        new StringLocalized(){key=Match3Item.Type.KROSH.ToString()+"-about",ru=str_pers1},
        new StringLocalized(){key=Match3Item.Type.NUSHA.ToString()+"-about",ru=str_pers1},
        new StringLocalized(){key=Match3Item.Type.EZHIK.ToString()+"-about",ru=str_pers1},
        new StringLocalized(){key=Match3Item.Type.BARASH.ToString()+"-about",ru=str_pers2},
        new StringLocalized(){key=Match3Item.Type.PIN.ToString()+"-about",ru=str_pers2},
        new StringLocalized(){key=Match3Item.Type.KAR.ToString()+"-about",ru=str_pers2},
        new StringLocalized(){key=Match3Item.Type.LOS.ToString()+"-about",ru=str_pers2},
        new StringLocalized(){key=Match3Item.Type.SOVA.ToString()+"-about",ru=str_pers2},
        new StringLocalized(){key=Match3Item.Type.BIBI.ToString()+"-about",ru=str_pers2},

        new StringLocalized(){key=ToolType.BATTERY.ToString()+"-name",ru="БАТАРЕЙКА"},
        new StringLocalized(){key=ToolType.BATTERY.ToString()+"-about",ru="Обычная большая батарейка. Судя по виду почти новая. Прекрасно подойдёт для взрывчатки с часовым механизмом или для детской игрушки."},
        new StringLocalized(){key=ToolType.CANDLE.ToString()+"-name",ru="СВЕЧКА"},
        new StringLocalized(){key=ToolType.CANDLE.ToString()+"-about",ru="Огарок свечи в простеньком старом подсвечнике. Вряд ли сгодится для освещения парка аттракционов, но сгодится для небольших сеансов экзорцизма"},
        new StringLocalized(){key=ToolType.CARD_ACCESS.ToString()+"-name",en="ACCESS CARD",ru="КАРТА ДОСТУПА"},
        new StringLocalized(){key=ToolType.CARD_ACCESS.ToString()+"-about",ru="Карта доступа на имя мистера Рэндалла. Требуется для доступа к пульту управления электроснабжением парка аттракционов."},
        new StringLocalized(){key=ToolType.CROSS_CLYRIC.ToString()+"-name",ru="КРЕСТ"},
        new StringLocalized(){key=ToolType.CROSS_CLYRIC.ToString()+"-about",ru="Нательный крест, снятый с убитого током неизвестного работника аттракционов. Незаменимый атрибут для изгнания дьявола, призраков и прочей нечисти"},
        new StringLocalized(){key=ToolType.CUP_WATER.ToString()+"-name",ru="СТАКАН ВОДЫ"},
        new StringLocalized(){key=ToolType.CUP_WATER.ToString()+"-about",ru="Стакан чистой и вкусной воды из кулера, ради которой изможденный жаждой и измученный электрическим током пленник будет готов на всё..."},
        new StringLocalized(){key=ToolType.KEYTOOL.ToString()+"-name",ru="РАЗВОДОЙ КЛЮЧ"},
        new StringLocalized(){key=ToolType.KEYTOOL.ToString()+"-about",ru="Универсальное средство для закручивания гаек, лёгкой самообороны и раскурочивания старых конструкций"},
        new StringLocalized(){key=ToolType.KEY_GATES.ToString()+"-name",ru="КЛЮЧИ"},
        new StringLocalized(){key=ToolType.KEY_GATES.ToString()+"-about",ru="Большая связка старинных ключей. Один из них точно от входных ворот в парк аттракционов, а остальные просто декорация"},
        new StringLocalized(){key=ToolType.KEY_GENERATOR.ToString()+"-name",ru="КЛЮЧ ОТ ГЕНЕРАТОРНОЙ"},
        new StringLocalized(){key=ToolType.KEY_GENERATOR.ToString()+"-about",ru="Небольшой невзрачный ключик, который откроет путь к силе и свету. То есть от двери в генераторную."},
        new StringLocalized(){key=ToolType.MOUNTING.ToString()+"-name",ru="МОНТИРОВКА"},
        new StringLocalized(){key=ToolType.MOUNTING.ToString()+"-about",ru="Стальная монтировка для выкорчёвывания гвоздей, демонтажа автопокрышек, взламывания дверей и окон и других бытовых нужд"},
        new StringLocalized(){key=ToolType.PAPER_MAP.ToString()+"-name",ru="КАРТА ПАРКА"},
        new StringLocalized(){key=ToolType.PAPER_MAP.ToString()+"-about",ru="Совершенно убогая поделка нерадивого дизайнера, который попытался придать карте реалистичность, но не преуспел"},
        new StringLocalized(){key=ToolType.PAPER_NOTE2.ToString()+"-name",ru="ОБРЫВОК ЗАПИСКИ 2"},
        new StringLocalized(){key=ToolType.PAPER_NOTE2.ToString()+"-about",ru="Текст записки: \"Рэндалл, поскольку в парке много детей, уходя из генераторой всегда блокируйте магнитный... \"\nНа полях написана часть кода: 31..."},
        new StringLocalized(){key=ToolType.PAPER_NOTE1.ToString()+"-name",ru="ОБРЫВОК ЗАПИСКИ 1"},
        new StringLocalized(){key=ToolType.PAPER_NOTE1.ToString()+"-about",ru="Текст записки: \"... замок! Карту доступа держите при себе или запирайте в сейфе в здании администрации.\"\nЧасть кода на полях: ...415"},
        new StringLocalized(){key=ToolType.POWERBLOCK.ToString()+"-name",ru="ЭЛЕКТРОБЛОК"},
        new StringLocalized(){key=ToolType.POWERBLOCK.ToString()+"-about",ru="Красивая белая коробочка с зелёной полосочкой и с рычажком. Судя по всему это запасной УЗО для перегоревшего в электрощитка"},
        new StringLocalized(){key=ToolType.TOY_RABBIT.ToString()+"-name",ru="ПЛЮШЕВЫЙ ЗАЯЦ"},
        new StringLocalized(){key=ToolType.TOY_RABBIT.ToString()+"-about",ru="Замечательный добрый плюевый заяц, которому для полного счастья и радости не хватает только батарейки..."},
        new StringLocalized(){key=ToolType.UNLOCKER.ToString()+"-name",ru="ОТМЫЧКИ"},
        new StringLocalized(){key=ToolType.UNLOCKER.ToString()+"-about",ru="Инструмент, который при должной сноровке и удаче позволяет открыть некоторые замки. К сожалению это не универсальное средство..."},
        
        new StringLocalized(){key="txt_loc_0_title",ru="НАЧАЛО"},
        new StringLocalized(){key="txt_loc_0_intro",ru="Однажды вечером два брата, известные охотники за сверхъестественным, разбирали пришедшую почти и обнаружили странное письмо..."},
        new StringLocalized(){key="txt_loc_0_finish",ru="Ну что же, местопложение парка аттракционов найдено, а к приключениям мы готовы всегда. Отправляемся на встречу с неизведанным!"},
        new StringLocalized(){key="txt_loc_1_title",ru="ВХОД В ПАРК"},
        new StringLocalized(){key="txt_loc_1_intro",ru="Ворота, ведущие в парк, закрыты на огромный замок, а улица перед входом пустая и заброшенная. Нам надо обыскать всё вокруг и открыть ворота, чтобы проникнуть на территорию парка."},
        new StringLocalized(){key="txt_loc_1_finish",ru="Ворота открыты и проход свободен! А теперь вперёд, на встречу приключениям!"},
        new StringLocalized(){key="txt_loc_2_title",ru="ДВОР"},
        new StringLocalized(){key="txt_loc_2_intro",ru="В парке почти нет света, а из кустов раздаётся детский плач. Нужно найти и успокоить ребёнка, а потом пробраться в генераторную, чтобы включить освещение!"},
        new StringLocalized(){key="txt_loc_2_finish",ru="Наконец вход в генераторную открыт - теперь придётся поработать электриками..."},
        new StringLocalized(){key="txt_loc_3_title",ru="ГЕНЕРАТОРНАЯ"},
        new StringLocalized(){key="txt_loc_3_intro",ru="Вход в генераторную погружён во тьму... Необходимо наладить освещение и пробраться в зал управления электроснабжением парка"},
        new StringLocalized(){key="txt_loc_3_finish",ru="Это было не просто, но мы справились! Проход в зал управления открыт!"},
        new StringLocalized(){key="txt_loc_4_title",ru="ПУЛЬТ УПРАВЛЕНИЯ"},
        new StringLocalized(){key="txt_loc_4_intro",ru="Необходимо пробраться к пульту управления, активировать его и включить освещение в парке. И при этом не попасть в круговорот полтергейста!"},
        new StringLocalized(){key="txt_loc_4_finish",ru="Отлично! Освещение в парке восстановлено и можно двигать дальше без боязни темноты!"},
        new StringLocalized(){key="txt_loc_5_title",ru="МОСТ КЛОУНОВ"},
        new StringLocalized(){key="txt_loc_5_intro",ru="Чтобы пройти дальше в парк надо перейти мост. Но одна часть моста разрушена, а на второй происходит какая-то чертовщина..."},
        new StringLocalized(){key="txt_loc_5_finish",ru="Ну что же, мост оказался не таким страшным, как казался сначала. Можно идти дальше!"},

        //демо
        new StringLocalized(){key="txt_action0_1_title",ru="РАЗОБРАТЬ ПОЧТУ"},
        new StringLocalized(){key="txt_action0_1_intro",ru="Надо разобраться с накопившейся почтой и узнать, не происходит ли где-то очередной инфернальной чертовщины"},
        new StringLocalized(){key="txt_action0_1_finish",ru="Так... Начальник полициии города Ватсвудс пишет о странных событиях, происходящих в парке аттракционов. Похоже, что эта работа для нас!"},
        new StringLocalized(){key="txt_action0_2_title",ru="НАЙТИ ИНФОРМАЦИЮ"},
        new StringLocalized(){key="txt_action0_2_locked",ru="Компьютер? Новости? Да там всё как обычно - убийства, политика и враньё..."},
        new StringLocalized(){key="txt_action0_2_intro",ru="А теперь надо выйти в интернет и найти всю информацию о последних событиях в Ватсвудсе. Да и вообще узнать, где находится эта дыра..."},
        new StringLocalized(){key="txt_action0_2_finish",ru="Нашлось немного информации о парке аттракционов в Ватсвуде - там стали пропадать посетители и парк закрыли. Ну что же... Едем разобираться!"},
        new StringLocalized(){key="txt_action0_3_title",ru="СОБРАТЬСЯ В ДОРОГУ"},
        new StringLocalized(){key="txt_action0_3_locked",ru="В тумбочке всё уложено очень аккуратно и не стоит там рыться и нарушить порядок..."},
        new StringLocalized(){key="txt_action0_3_intro",ru="Прежде чем отправиться в путь нужно хорошенько подготовиться. Но что ещё нам может пригодиться кроме базуки, которая уже лежит в машине?"},
        new StringLocalized(){key="txt_action0_3_finish",ru="Отличные отмычки! Это именно то, чего не хватало! С таким инструментом можно брать любую инфернальную крепость!"},
        new StringLocalized(){key="txt_action0_4_title",ru="ВЫХОД"},
        new StringLocalized(){key="txt_action0_4_locked",ru="Нет, на улицу без надобности я не пойду!"},
        new StringLocalized(){key="txt_action0_4_intro",ru="Открыть дверь и отправиться на задание"},
        new StringLocalized(){key="txt_action0_4_finish",ru="Хватит копаться, братец! Закрывай свой ноутбук и поехали! Нас ждут великие дела!"},

        new StringLocalized(){key="txt_action1_1_title",ru="ОТКРЫТЬ БАГАЖНИК"},
        new StringLocalized(){key="txt_action1_1_intro",ru="Полицейская машина брошена, но в багажнике наверняка есть что-то полезное. Надо открыть замок..."},
        new StringLocalized(){key="txt_action1_1_finish",ru="Превосходно! В багажнике нашлась монтировка - универсальный ключ для стальных жалюзей!"},
        new StringLocalized(){key="txt_action1_2_title",ru="ВЗЛОМАТЬ КАССУ"},
        new StringLocalized(){key="txt_action1_2_locked",ru="Окна кассы закрыты ставнями. Нам нужен лом или монитровка, чтобы пробраться внутрь"},
        new StringLocalized(){key="txt_action1_2_intro",ru="Окна закрыты ставнями, но у нас есть монитровка! Немного упрямства и касса будет открыта!"},
        new StringLocalized(){key="txt_action1_2_finish",ru="Невероятные чудеса может творить обычная монтировка! Пара лёгких движений - и вот у нас связка ключей!"},
        new StringLocalized(){key="txt_action1_3_title",ru="ОСМОТРЕТЬ ЗАБРОШЕННУЮ КАССУ"},
        new StringLocalized(){key="txt_action1_3_locked",ru="Какой смысл лезть в эту рухлядь, если мы не осмотрели более важные места?"},
        new StringLocalized(){key="txt_action1_3_intro",ru="Это заброшенная билетная касса. И было бы неплохо её обследовать"},
        new StringLocalized(){key="txt_action1_3_finish",ru="Нашлась только газета, в которой пишут, что во время монтажа аттракционов погиб механик. Довольно плохая реклама для парка разлечений..."},
        new StringLocalized(){key="txt_action1_4_title",ru="ИЗУЧИТЬ БУКЛЕТЫ"},
        new StringLocalized(){key="txt_action1_4_locked",ru="Надо сначала осмотреть билетные кассы, а потом уже возиться с грязными бумажками"},
        new StringLocalized(){key="txt_action1_4_intro",ru="Тут разброшены билеты и рекламные буклеты. Надо порыться в них, вдруг тут что-то интересное..."},
        new StringLocalized(){key="txt_action1_4_finish",ru="В буклетах пишут, что детей до 6 лет пускают бесплатно на чёртово колесо. Довольно странная забота о детях..."},
        new StringLocalized(){key="txt_action1_5_title",ru="ОТКРЫТЬ ВОРОТА"},
        new StringLocalized(){key="txt_action1_5_locked",ru="Мы не можем войти, пока не осмотрим всё вокрут и не найдём ключи от замка"},
        new StringLocalized(){key="txt_action1_5_intro",ru="Мы нашли такую кучу ключей, что теперь придётся повозиться, чтобы подобрать нужный..."},
        new StringLocalized(){key="txt_action1_5_finish",ru="Просто превосходно! Подходящий ключ найден, ворота открыты и проход свободен!"},

        new StringLocalized(){key="txt_action2_1_title",ru="ПАЛАТКА №1"},
        new StringLocalized(){key="txt_action2_1_locked",ru="Сейчас не время рыться в старых шатрах! В кустах кто-то плачет, идём скорее туда!"},
        new StringLocalized(){key="txt_action2_1_intro",ru="Это заброшенная торговая палатка. Надо бы обыскать её, вдруг тут найдётся что-то интересное?"},
        new StringLocalized(){key="txt_action2_1_finish",ru="Нашлись батарейки. Вряд ли с их помощью удастся найти и успокоить плачущего малыша. Но пусть будут..."},
        new StringLocalized(){key="txt_action2_2_title",ru="ПАЛАТКА №2"},
        new StringLocalized(){key="txt_action2_2_locked",ru="К чёрту эту палатку - в кустах прячет ребёнок, ему наверняка нужна помощь!"},
        new StringLocalized(){key="txt_action2_2_intro",ru="Похоже, что эта палатка совсем пустая. Но лучше бы её тоже обыскать для порядка."},
        new StringLocalized(){key="txt_action2_2_finish",ru="Нашёлся чудесный плюшевый заяц! Если вставить в него батарейки, то ему будет рад каждый ребёнок!"},
        new StringLocalized(){key="txt_action2_3_title",ru="МАЛЫШ"},
        new StringLocalized(){key="txt_action2_3_locked",ru="В кустах прячется и плачет маленький мальчик! Нам нужна какая-то игрушка, чтобы выманить его!"},
        new StringLocalized(){key="txt_action2_3_intro",ru="В кустах прячется и плачет маленький мальчик! Надо его успокоить и увести в безопасное место!"},
        new StringLocalized(){key="txt_action2_3_finish",ru="Превосходно! Заводной плюшевый заяц понравился мальчику! И теперь ребёнок будет в безопасности!"},
        new StringLocalized(){key="txt_action2_4_title",ru="ПАЛАТКА №3"},
        new StringLocalized(){key="txt_action2_4_locked",ru="Сейчас не время рыться в старых палатках! В кустах кто-то плачет, идём скорее туда!"},
        new StringLocalized(){key="txt_action2_4_intro",ru="Палатка выглядит совсем пустой. Но её тоже надо обыскать. Никогда не знаешь, где найдешь нужное."},
        new StringLocalized(){key="txt_action2_4_finish",ru="Здась продавались макеты и статуэтки. Днём они бы выглядели забавно, но сейчас смотрятся жутковато..."},
        new StringLocalized(){key="txt_action2_5_title",ru="СЛОМАННЫЙ ФОНТАН"},
        new StringLocalized(){key="txt_action2_5_locked",ru="Сначала надо обыскать шатры, а потом уже изучать старые фонтаны!"},
        new StringLocalized(){key="txt_action2_5_intro",ru="Похоже, что фонтан был на ремонте. Возможно тут мы сможем найти, чем расковырять сломанную палатку..."},
        new StringLocalized(){key="txt_action2_5_finish",ru="Неужели нам так повезло? Мы нашли гаечный ключ! Вот им мы и открутим ржавые болты !"},
        new StringLocalized(){key="txt_action2_6_title",ru="СЛОМАННАЯ ПАЛАТКА"},
        new StringLocalized(){key="txt_action2_6_locked",ru="Чтобы разобрать обломки нам нужен какой-то инструмент. Просто монтировкой тут не справиться..."},
        new StringLocalized(){key="txt_action2_6_intro",ru="Палатка совсем развалилась и надо разобрать завал, чтобы посмотреть, было ли там что-то полезное"},
        new StringLocalized(){key="txt_action2_6_finish",ru="Потрясающе! Удача нас не оставляет - среди обломков и рухляди мы отыскали ящик с ключём от генераторной!"},
        new StringLocalized(){key="txt_action2_7_title",ru="ЭЛЕКТРОЩИТ №1"},
        new StringLocalized(){key="txt_action2_7_locked",ru="Прежде лезть под напряжение надо сначала найти ключ и обыскать шатры на площади"},
        new StringLocalized(){key="txt_action2_7_intro",ru="Электрощиток старый и заброшенный. Надо проверить, всё ли с ним в порядке..."},
        new StringLocalized(){key="txt_action2_7_finish",ru="Надо же, с электрощитком полный порядок - даже паутиной не зарос!"},
        new StringLocalized(){key="txt_action2_8_title",ru="ЭЛЕКТРОЩИТ №2"},
        new StringLocalized(){key="txt_action2_8_locked",ru="Прежде лезть под напряжение надо сначала найти ключ и обыскать шатры на площади"},
        new StringLocalized(){key="txt_action2_8_intro",ru="Этот электрощит выглядит живым и здоровым, но всё равно его тоже надо проверить..."},
        new StringLocalized(){key="txt_action2_8_finish",ru="Не всё так просто, но мы справились! Почистить контакты, вспрыснуть святой водой - и щиток как новый!"},
        new StringLocalized(){key="txt_action2_9_title",ru="ЗАВАЛ"},
        new StringLocalized(){key="txt_action2_9_locked",ru="Вместо того, чтобы разгребать завалы из ящиков, надо сначала проверить электрощиты. Без них освещение не восстановить"},
        new StringLocalized(){key="txt_action2_9_intro",ru="Вход в генераторную завален старыми ящиками. Наверняка внутри кто-то скрывается! Нам надо освободить проход!"},
        new StringLocalized(){key="txt_action2_9_finish",ru="Отлично! Вход свободен. А вместо того, чтобы рыться в палатках, братец мог бы помочь мне таскать ящики"},
        new StringLocalized(){key="txt_action2_10_title",ru="ВХОД В ГЕНЕРАТОРНУЮ"},
        new StringLocalized(){key="txt_action2_10_locked",ru="Дверь завалена ящиками. Надо сначала расчистить проход..."},
        new StringLocalized(){key="txt_action2_10_intro",ru="Чёртов замок заклинило! Похоже, что кто-то не хочет, чтобы мы туда проникли. Придётся немного повозиться..."},
        new StringLocalized(){key="txt_action2_10_finish",ru="Превосходно! Замок побеждён и вход открыт! Удача явно на нашей стороне!"},

        new StringLocalized(){key="txt_action3_1_title",ru="ШКАФ С ЗАПЧАСТЯМИ"},
        new StringLocalized(){key="txt_action3_1_intro",ru="В шкафу так много полезного, что надо ещё порыться, чтобы найти что-то действительно полезное"},
        new StringLocalized(){key="txt_action3_1_finish",ru="Отлично! Вот они - чудесные новые блоки! Осталось вставить их на место..."},
        new StringLocalized(){key="txt_action3_2_title",ru="ЭЛЕКТРОЩИТОК"},
        new StringLocalized(){key="txt_action3_2_locked",ru="В щитке перегорела пара блоков. Надо где-то найти запасные..."},
        new StringLocalized(){key="txt_action3_2_intro",ru="Так, блоки у нас есть, осталось отыскать, куда тут их вставлять..."},
        new StringLocalized(){key="txt_action3_2_finish",ru="Да мы просто прирождённые электрики! Блоки на месте и освещение восстановлено!"},
        new StringLocalized(){key="txt_action3_3_title",ru="КУЧА ТРЯПЬЯ"},
        new StringLocalized(){key="txt_action3_3_locked",ru="Надо сначала восстановить освещение!"},
        new StringLocalized(){key="txt_action3_3_intro",ru="Интересно, что это за тряпки? Как они тут оказались? Что под ними?"},
        new StringLocalized(){key="txt_action3_3_finish",ru="Упс... Похоже беднягу убило током. Всё сгорело, остался только крестик"},
        new StringLocalized(){key="txt_action3_4_title",ru="БОЛЬШОЙ ЯЩИК"},
        new StringLocalized(){key="txt_action3_4_locked",ru="Да тут такая темень, что не разглядеть и шкафа со скелетами!"},
        new StringLocalized(){key="txt_action3_4_intro",ru="Какой вместительный ящик. Интересно, что там внутри?"},
        new StringLocalized(){key="txt_action3_4_finish",ru="Ящик оказался совсем пустым. Зато нашёлся огарок свечи - полезная вещь для экозцизма..."},
        new StringLocalized(){key="txt_action3_5_title",ru="ПРИЗРАК"},
        new StringLocalized(){key="txt_action3_5_locked",ru="Проход перекрыл призрак. Чтобы изгнать его, потребуется свечка и крест, снятый с покойника..."},
        new StringLocalized(){key="txt_action3_5_intro",ru="Призрак не подпускает нас к столу. Но небольшой сеанс экзорцизма со свечкой и крестом освободит проход!"},
        new StringLocalized(){key="txt_action3_5_finish",ru="Фух! Призрак изгнан! Теперь можно посмотреть, что же интересного можно найти на столе..."},
        new StringLocalized(){key="txt_action3_6_title",ru="СТОЛ С БУМАГАМИ"},
        new StringLocalized(){key="txt_action3_6_locked",ru="К столу не подобраться - призрак не даёт нам пройти!"},
        new StringLocalized(){key="txt_action3_6_intro",ru="Как много бумаг, документов и записок! Наверняка тут есть что-то полезное для нашего дела!"},
        new StringLocalized(){key="txt_action3_6_finish",ru="Нашёлся обрывок бумажки с кодом. Если найти вторую половину, то нам удастся открыть замок в генераторную!"},
        new StringLocalized(){key="txt_action3_7_title",ru="МУСОРНОЕ ВЕДРО"},
        new StringLocalized(){key="txt_action3_7_locked",ru="Прежде чем рыться в мусоре давай сначала осмотрим стол с бумагами!"},
        new StringLocalized(){key="txt_action3_7_intro",ru="В ведре много рваной бумаги. Наверняка вторая половина записки тоже тут!"},
        new StringLocalized(){key="txt_action3_7_finish",ru="Пара минут бомжевой практики, и вот у нас вторая часть записки! Теперь мы знаем код от входной двери!"},
        new StringLocalized(){key="txt_action3_8_title",ru="ПОВРЕЖДЁННЫЙ КОНТАКТ"},
        new StringLocalized(){key="txt_action3_8_locked",ru="А есть ли смысл хвататься за оголённые провода? Давай сначала осмотрим комнату..."},
        new StringLocalized(){key="txt_action3_8_intro",ru="Через этот блок на кодовый замок подаётся электричество. Но в нём перегорел контакт. Надо бы починить..."},
        new StringLocalized(){key="txt_action3_8_finish",ru="Вот так! Электроснабжение кодового замка восстановлено! И даже почти не тряхнуло током..."},
        new StringLocalized(){key="txt_action3_9_title",ru="КОДОВЫЙ ЗАМОК"},
        new StringLocalized(){key="txt_action3_9_locked",ru="Замок не работает - какие-то неполадки с электричеством"},
        new StringLocalized(){key="txt_action3_9_intro",ru="Ну что же, код есть, замок есть - попробуем с помощью первого открыть второе..."},
        new StringLocalized(){key="txt_action3_9_finish",ru="Великолепно! Код оказался верным и замок разблокирован! Путь в комнату управления открыт!"},
        new StringLocalized(){key="txt_action3_10_title",ru="ДВЕРЬ"},
        new StringLocalized(){key="txt_action3_10_locked",ru="Прежде чем ломиться в заблокированную дверь, надо открыть кодовый замок!"},
        new StringLocalized(){key="txt_action3_10_intro",ru="Чёрт, дверь заклинило! Но нам поможет наша чудо-монтировка! Сейчас подденем..."},
        new StringLocalized(){key="txt_action3_10_finish",ru="Ну вот! Монтировка опять помогла нам в трудную минуту! Проход открыт!"},

        new StringLocalized(){key="txt_action4_1_title",ru="ПОЛТЕРГЕЙСТ"},
        new StringLocalized(){key="txt_action4_1_intro",ru="Поле потрергейста перегородило комнату! Но у меня есть прекрасная идея, как его заблокировать..."},
        new StringLocalized(){key="txt_action4_1_finish",ru="Ну вот! Люк закрыт и поток остановлен! Теперь можно свободно перемещаться по комнате!"},
        new StringLocalized(){key="txt_action4_2_title",ru="ПЛЕННИК"},
        new StringLocalized(){key="txt_action4_2_locked",ru="Нам не пробраться сюда через поле полтергейста! Надо сначала разобраться с ним!"},
        new StringLocalized(){key="txt_action4_2_intro",ru="Бедняга связан проводами под напряжением! Придётся повозиться, чтобы освободить пленника."},
        new StringLocalized(){key="txt_action4_2_finish",ru="Это Рэндалл, механик парка аттракционов. Он очень слаб и никуда не может идти. И он очень хочет пить."},
        new StringLocalized(){key="txt_action4_3_title",ru="НЕИСПРАВНЫЙ КУЛЕР"},
        new StringLocalized(){key="txt_action4_3_locked",ru="Какой к чёрту кулер? Тут человек сидит связанный! Страдает!"},
        new StringLocalized(){key="txt_action4_3_intro",ru="Кулер неисправен, поэтому придётся провести тонкую ювелирную операцию, чтобы добыть воды..."},
        new StringLocalized(){key="txt_action4_3_finish",ru="Круто! У нас всё получилось! Вот что значит умелое обращение с техникой!"},
        new StringLocalized(){key="txt_action4_4_title",ru="СТАКАН ВОДЫ"},
        new StringLocalized(){key="txt_action4_4_locked",ru="Чтобы поставить сюда стакан воды нужно сначала где-то взять этот стакан воды..."},
        new StringLocalized(){key="txt_action4_4_intro",ru="Рэндалл очень слаб и просит поставить стакан воды рядом с ним."},
        new StringLocalized(){key="txt_action4_4_finish",ru="Вот они, чудеса дипломатии: всего лишь за один стакан воды Рэндалл рассказал, где искать карту доступа!"},
        new StringLocalized(){key="txt_action4_5_title",ru="ВЕШАКА С ОДЕЖДОЙ"},
        new StringLocalized(){key="txt_action4_5_locked",ru="Тут куча одежды и чёртова уйма карманов. Вряд ли мы что-то найдем здесь."},
        new StringLocalized(){key="txt_action4_5_intro",ru="Рэндалл любезно рассказал про тайный карман, где лежит карта доступа. Но найти этот карман не так просто..."},
        new StringLocalized(){key="txt_action4_5_finish",ru="Невероятно! Карта доступа найдена! Теперь самое время заняться освещением!"},
        new StringLocalized(){key="txt_action4_6_title",ru="ПУЛЬТ УПРАВЛЕНИЯ"},
        new StringLocalized(){key="txt_action4_6_locked",ru="Чтобы включить пульт нужна карта доступа. Кредитная карточка не годится, даже с большим депозитом..."},
        new StringLocalized(){key="txt_action4_6_intro",ru="У нас есть карта доступа, теперь придётся повозиться с тумблерами, чтобы включить освещение"},
        new StringLocalized(){key="txt_action4_6_finish",ru="Да будет свет, сказал монтер и... Короче освещение налажено!"},

        new StringLocalized(){key="txt_action5_1_title",ru="ПУТЬ ПО ДОСКЕ"},
        new StringLocalized(){key="txt_action5_1_intro",ru="Через провал в мосту проложена дощечка. Если идти очень аккуратно, то можно перебраться на ту сторону"},
        new StringLocalized(){key="txt_action5_1_finish",ru="Фух, я сделал это! Тут главное не смотреть вниз. Хотя назад тоже лучше не смотреть..."},
        new StringLocalized(){key="txt_action5_2_title",ru="КУЧА ДОСОК"},
        new StringLocalized(){key="txt_action5_2_locked",ru="Надо сначала перебраться на ту сторону. Отсюда я могу до них дотянуться только воображением"},
        new StringLocalized(){key="txt_action5_2_intro",ru="В этой куче досок наверняка найдётся достаточно крепкая, чтобы по ней можно было пройти, не свалившись..."},
        new StringLocalized(){key="txt_action5_2_finish",ru="Да это же практически Golden Gate Bridge! По ней пройдёт даже взвод пацифистов!"},
        new StringLocalized(){key="txt_action5_3_title",ru="НАД ПРОПАСТЬЮ"},
        new StringLocalized(){key="txt_action5_3_locked",ru="Что-то я пока не представляю, как можно перебраться на ту сторону хотя бы с минимальной гарантией выжить..."},
        new StringLocalized(){key="txt_action5_3_intro",ru="Так... Главное - не смотреть вниз! Тогда, наверное, получится пройти по этой хлипкой фанерке..."},
        new StringLocalized(){key="txt_action5_3_finish",ru="Тоже мне препятствие... Это было не опасней, чем прогулка в полночь по кладбищу."},
        new StringLocalized(){key="txt_action5_4_title",ru="СКВОЗЬ МОЛНИИ"},
        new StringLocalized(){key="txt_action5_4_locked",ru="Сначала нам обоим надо перебраться через дыру в мосту, а потом уже устраивать забеги через молнии"},
        new StringLocalized(){key="txt_action5_4_intro",ru="Молнии бьют с определённой периодичностью. Так что если правильно выбрать момент, то можно попробовать проскочить..."},
        new StringLocalized(){key="txt_action5_4_finish",ru="Всё получилось! Вот, что значит внимательность, чёткий расчёт и быстрые ноги!"},
        new StringLocalized(){key="txt_action5_5_title",ru="КЛОУН И ДОСКИ"},
        new StringLocalized(){key="txt_action5_5_locked",ru="Что-то я пока не придумал, что тут можно сделать..."},
        new StringLocalized(){key="txt_action5_5_intro",ru="Если как следует ткнуть клоуна доской, то можно столкнуть его с моста и не получить удара током! И тогда, возможно, молнии исчезнут"},
        new StringLocalized(){key="txt_action5_5_finish",ru="Надо же, у нас всё получилось! Клоун улетел, молнии пропали и путь свободен!"}
    };
}
