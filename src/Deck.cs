using System.Collections.Generic;
using UnityEngine;

/// Similar to proper, casino shuffling, it continuously pulls cards, re-shuffling after the deck is exhausted
public class Deck<T>
{
    public Deck(T[] items)
    {
        deck = new List<T>(items);
        pulledItems = new List<T>();
    }

    private List<T> deck;
    private List<T> pulledItems;

    public T Pull()
    {
        /// re-shuffle the deck
        if (deck.Count == 0)
        {
            deck.AddRange(pulledItems);
            pulledItems.Clear();
        }

        /// get a random card
        T card = deck[Random.Range(0, deck.Count)];
        /// remove the card from the pool
        deck.Remove(card);
        /// add the card to the grave yard
        pulledItems.Add(card);

        return card;
    }
}
