/*
 * Tallies counts per Match3Item.Type in a dictionary. The dictionary stays null after the empty
 * constructor and is created by the first Add or Set; the RecordScore constructor creates it at
 * once. The Add overloads all funnel into Add(type, count). A result contributes one per entry in
 * its items list, and its persons are not counted. Another score merges by summing per type.
 * GetRecordScores and the RecordScore constructor convert to and from a list of type/count pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Match3Score{
    private Dictionary<Match3Item.Type, int> list;

    public Match3Score(){}

    public Match3Score(List<RecordScore> score_list)
    {
        list = new Dictionary<Match3Item.Type, int>();
        if(score_list != null)
        {
            foreach(RecordScore cell in score_list)
            {
                // Dictionary.Add throws if score_list repeats a type.
                list.Add(cell.type, cell.count);
            }
        }
    }

    public Match3Score(Dictionary<Match3Item.Type, int> list)
    {
        // Keeps the caller's dictionary itself, so changes made through either side are shared.
        this.list = list;
    }

    public void Add(Match3Item.Type type){
        Add (type, 1);
    }

    public void Add(Match3Item.Type type, int count){
        if(list == null)
        {
            list = new Dictionary<Match3Item.Type, int>();
        }
        
        if(list.ContainsKey(type))
        {
            // Accumulates, e.g. a stored 3 followed by Add(type, 2) gives 5; a negative count
            // lowers the total.
            list[type] += count;  
        }
        else
        {
            list.Add(type, count);
        }
    }

    public void Add(Match3Result result){
        if(result != null)
        {
            Add(result.items);
        }
    }

    public void Add(Match3Item item){
        if(item != null)
        {
            Add(item.type);
        }
    }

    public void Add(List<Match3Item> items){
        if(items != null)
        {
            foreach(Match3Item item in items)
            {
                Add(item);
            }
        }
    }

    public void Add(Match3Score score){
       
        if(score != null)
        {
            Dictionary<Match3Item.Type, int> scr = score.GetScore();
            if(scr != null)
            {
                foreach(Match3Item.Type type in scr.Keys)
                {
                    Add (type, scr[type]);
                }
            }
        }
    }

    public void Set(Match3Item.Type type, int count)
    {
        if(list == null)
        {
            list = new Dictionary<Match3Item.Type, int>();
        }
        
        if(list.ContainsKey(type))
        {
            // Unlike Add, this overwrites the stored count.
            list[type] = count;  
        }
        else
        {
            list.Add(type, count);
        }
    }

    public int GetScore(Match3Item.Type type)
    {
        if(list != null && list.ContainsKey(type))
        {
            return list[type];
        }

        return 0;
    }

    public List<Match3Item.Type> GetItemsTypes()
    {
        // Returns null when no types are stored at all, but an empty list when types exist and
        // none is positive.
        if(list == null || list.Count < 1)
        {
            return null;
        }

        List<Match3Item.Type> result = new List<Match3Item.Type>();
        foreach(Match3Item.Type type in list.Keys)
        {
            if(list[type] > 0)
            {   
                result.Add(type);
            }
        }
        return result;
    }

    public Dictionary<Match3Item.Type, int> GetScore()
    {
        // Returns the live dictionary, possibly null; Add(Match3Score) reads the other score this
        // way.
        return list;
    }

    public int GetTotalScore()
    {
        return GetItemsCount();
    }

    public int GetItemsCount()
    {
        int count = 0;
        if(list != null)
        {
            foreach(Match3Item.Type type in list.Keys)
            {
                // Sums every stored count, so {A:3, B:2} gives 5; GetTotalScore returns this same
                // value.
                count += list[type];
            }
        }
       
        return count;
    }

    public List<RecordScore> GetRecordScores()
    {
        if(list != null)
        {
            List<RecordScore> result = new List<RecordScore>();
            foreach(Match3Item.Type type in list.Keys)
            {
                result.Add(new RecordScore{type = type, count =  list[type]});
            }
            return result;
        }

        return null;
    }

    public new String ToString()
    {
        string result = "[";
        if(list != null)
        {
            foreach(Match3Item.Type type in list.Keys)
            {
                result += type + ":" + list[type] + ", ";
            }
        }

        result += "]";
        return result;
    }
}
