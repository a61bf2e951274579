/*
 * Holds a person's id, names, phone number and birth date, and formats them as one line whose date
 * text follows the current culture.
 */
using System;

namespace LinqToObject
{
    class Osoba
    {
        public int Id;
        public string Imię;
        public string Nazwisko;


        public int NumerTelefonu;


        public DateTime DataUrodzenia;

        public override string ToString()
        {
            return Id + ". " + Imię + " " + Nazwisko + " (" + DataUrodzenia.ToLongDateString() + "), nr tel. " + NumerTelefonu;
        }

        
    }
}
