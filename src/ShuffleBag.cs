/*
 * Hands out Laptop questions at random without repeating one until every question has been drawn,
 * then refills from the Laptop's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShuffleBag : MonoBehaviour {
    public List<Laptop.CompilerQuestion> listToFillBagFrom;
    public List<Laptop.CompilerQuestion> bagList = new List<Laptop.CompilerQuestion>();
    
    // Use this for initialization
    void Start () {
        Laptop l = GetComponent<Laptop>();
        // This stores the same List instance the Laptop holds, so later changes to that list show
        // up on the next refill.
        listToFillBagFrom = l.questionList;
        FillBag();
    }

    void FillBag()
    {
        bagList.Clear();
        foreach (Laptop.CompilerQuestion q in listToFillBagFrom)
        {
            bagList.Add(q);
        }
    }

    public Laptop.CompilerQuestion GetItem()
    {
        // Refill only when empty. If the source list is empty, the bag stays empty and bagList[0]
        // throws.
        if (bagList.Count <= 0)
            FillBag();

        // The integer Random.Range excludes the count, so randomIndex is always a valid index.
        int randomIndex = Random.Range(0, bagList.Count);
        Laptop.CompilerQuestion question = bagList[randomIndex];
        bagList.RemoveAt(randomIndex);
        return question;
    }
}
