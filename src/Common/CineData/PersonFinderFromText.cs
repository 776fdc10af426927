/*
 * Finds which known people are named in a piece of text, using the person list that PersonFactory
 * provides through MongoContext.Instance. The text is given once to the constructor. Each call to
 * Find appends matches to Persons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject.User;
using MoreLinq;


namespace Common.CineData
{
    public class PersonFinderFromText
    {
        string _text;

        public List<PersonBase> Persons { get; private set; }

        private PersonFinderFromText()
        {
            // The list is created before any Find call, so Persons is never null.
            Persons = new List<PersonBase>();
        }

        public PersonFinderFromText(string text):this()
        {
            _text = text;
        }

        public void Find()
        {
            MongoContext.Instance.PersonFactory.GetPersonBases().Where(a => !CineBot.Utilities.Utility.IsNullOrEmpty(a.FullName)).ForEach(person =>
            {
                if (_text.ToLower().Contains(person.FullName.ToLower()))
                    Persons.Add(person);
            });
        }
    }
}
