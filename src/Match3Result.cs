/*
 * Collects the outcome of a match search: a list of matched items, plus a list of found "persons"
 * paired with the cells each one occupies. Every list starts null and is created on the first add,
 * so readers must null-check it or go through the count methods. AddPerson appends to persons and
 * person_cells together, keeping them index-aligned. Add merges another result by appending each
 * of its three lists separately. When this object's list is still null, AddItems and Add keep the
 * incoming list instance instead of copying it, so later adds here also appear in the source list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Match3Result{

    //Список найденных матчей
    public List<Match3Item> items;

    //Найденные "человечки"
    public List<Match3Item> persons;
    /// <summary>
    /// Index k holds the cells of persons[k]; an added array may itself be null, since AddPerson
    /// does not check it.
    /// </summary>
    public List<Match3Cell[]> person_cells;

    public Match3Result ()
	{
    }

    public int Count
    {
        get { 
            // Sums both counts, e.g. 3 items and 1 person give 4; zero when both lists are null.
            return GetItemsCount() + GetPersonsCount();
        }
    }

    /// <summary>
    /// Добавление матча
    /// </summary>
    public void AddItem(Match3Item item)
    {
        if(item != null)
        {
            if(items != null)
            {
                items.Add(item);
            }
            else
            {
                items = new List<Match3Item>{item};
            }
        }
    }

    /// <summary>
    /// Добавление матча
    /// </summary>
    public void AddItems(List<Match3Item> items)
    {
        if(items != null)
        {
            if(this.items != null)
            {
                this.items.AddRange(items);
            }
            else
            {
                this.items = items;
            }
        }
    }

    /// <summary>
    /// Добавление "человечка"
    /// </summary>
    public void AddPerson(Match3Item person, Match3Cell[] person_cells)
    {
        if(person != null)
        {
            if(persons != null)
            {
                persons.Add(person);
            }
            else
            {
                persons = new List<Match3Item>{person};
            }

            if(this.person_cells != null)
            {
                this.person_cells.Add(person_cells);
            }
            else
            {
                this.person_cells = new List<Match3Cell[]>{person_cells};
            }
        }
    }

    /// <summary>
    /// Добавляет результат поиск  в анализ
    /// </summary>
    public void Add(Match3Result res)
    {
        if(res != null)
        {
            if(res.items != null)
            {
                if(items != null)
                {
                    items.AddRange(res.items);
                }
                else
                {
                    items = res.items;
                }
            }

            if(res.persons != null)
            {
                if(persons != null)
                {
                    persons.AddRange(res.persons);
                }
                else
                {
                    persons = res.persons;
                }
            }

            if(res.person_cells != null)
            {
                if(person_cells != null)
                {
                    person_cells.AddRange(res.person_cells);
                }
                else
                {
                    person_cells = res.person_cells;
                }
            }
        }
    }

    /// <summary>
    /// Возвращает размер матчей.
    /// </summary>
    public int GetItemsCount()
    {
        if (items != null)
        {
            return items.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Возвращает количество "человечков".
    /// </summary>
    public int GetPersonsCount()
    {
        if (persons != null)
        {
            return persons.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Declared with new, so it hides object.ToString rather than overriding it and runs only
    /// through a Match3Result-typed reference; a list never created prints as NULL, e.g. {items=2,
    /// persons=NULL}.
    /// </summary>
    public new String ToString()
    {
        string result = "{items=";
        if(items != null)
        {
            result += items.Count;
        }
        else
        {
            result += "NULL";
        }

        result += ", persons=";
        if(persons != null)
        {
            result += persons.Count;
        }
        else
        {
            result += "NULL";
        }

        result += "}";
        return result;
    }
}
