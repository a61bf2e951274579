/*
 * Builds a fixed list of five people and prints LINQ to Objects results over it: an age filter
 * sorted by age, age statistics, first/all/any checks, grouping by birth year, set operations, and
 * a join of two projections on Id. Ages come from obliczWiek, which reads the current clock, so
 * the printed ages and the age filter depend on the day the program runs. A query stored in a
 * variable runs again every time it is enumerated or aggregated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinqToObject
{
    class Program
    {
        /// <summary>
        /// Ids are unique, so the join on Id below yields exactly one row per person.
        /// </summary>
        private static List<Osoba> pobierzOsoby()
        {
            return new List<Osoba>()
            {
                new Osoba{Id = 1,Imię = "Karol",Nazwisko="Nowicki",DataUrodzenia = new DateTime(1998,6,5),NumerTelefonu = 123456890},
                new Osoba{Id = 2,Imię = "Konrad",Nazwisko="Zieliński",DataUrodzenia = new DateTime(1999,5,27),NumerTelefonu = 34985349},
                new Osoba{Id = 3,Imię = "Kamil",Nazwisko = "Wiśniewski",DataUrodzenia = new DateTime(1999,10,17),NumerTelefonu = 123456890},
                new Osoba{Id = 4,Imię = "Borys",Nazwisko = "Malinowski",DataUrodzenia = new DateTime(1998,4,4),NumerTelefonu = 34238786},
                new Osoba{Id = 5,Imię = "Piotr",Nazwisko="Sadowski",DataUrodzenia = new DateTime(1999,3,22),NumerTelefonu = 23423894}
            };
        }

        private static int obliczWiek(DateTime dataUrodzenia)
        {
            DateTime dzis = DateTime.Now;
            int wiek = dzis.Year - dataUrodzenia.Year;
            // Takes the birth year from the current year, then subtracts one if this year's
            // birthday has not come yet; for a birthday on day 5 of month 6, checked on day 4 of
            // month 6, the year difference drops by one.
            if (dzis.Month < dataUrodzenia.Month || (dzis.Month == dataUrodzenia.Month && dzis.Day < dataUrodzenia.Day))
            {
                wiek--;
            }
            return wiek;
        }

        static void Main(string[] args)
        {
            List<Osoba> osoby = pobierzOsoby();

            // Each foreach over this query and each Average, Min and Max on it below filters and
            // sorts again; those three throw InvalidOperationException if nobody is over 20.
            var starsiOdDwudziestu = osoby.Where(osoba => obliczWiek(osoba.DataUrodzenia)>20).OrderByDescending(osoba=>obliczWiek(osoba.DataUrodzenia));
            Console.WriteLine("Wynik zapytania:");
            foreach (Osoba osoba in starsiOdDwudziestu)
            {
                Console.WriteLine(osoba.ToString());
            }
            Console.WriteLine(osoby.Average(o => obliczWiek(o.DataUrodzenia)));
            Console.WriteLine(starsiOdDwudziestu.Average(o=>obliczWiek(o.DataUrodzenia)));
            Console.WriteLine();
            Console.WriteLine(osoby.Min(o => obliczWiek(o.DataUrodzenia)));
            Console.WriteLine(starsiOdDwudziestu.Min(o => obliczWiek(o.DataUrodzenia)));
            Console.WriteLine();
            Console.WriteLine(osoby.Max(o => obliczWiek(o.DataUrodzenia)));
            Console.WriteLine(starsiOdDwudziestu.Max(o => obliczWiek(o.DataUrodzenia)));
            Console.WriteLine();
            Console.WriteLine(osoby.First());
            // With this data the first name not starting with K is Borys; an empty name would
            // throw on index 0.
            Console.WriteLine(osoby.First(o=>o.Imię[0] != 'K'));
            Console.WriteLine(osoby.All(o=>o.Imię.StartsWith("K")));
            Console.WriteLine(osoby.Any(o => o.Imię.StartsWith("K")));
            // Groups come out in order of each year's first appearance, here 1998 (Karol, Borys)
            // then 1999.
            var grupy = osoby.GroupBy(osoba => osoba.DataUrodzenia.Year);
            foreach (var grupa in grupy)
            {
                Console.WriteLine("Rocznik " + grupa.Key);
                foreach (Osoba osoba in grupa)
                {
                    Console.WriteLine(osoba.ToString());
                }
                Console.WriteLine();
            }
            var zKNaImieniu = osoby.Where(osoba => osoba.Imię.StartsWith("K"));
            var urodzeniW1998 = osoby.Where(osoba => osoba.DataUrodzenia.Year == 1998);

            // Osoba does not override Equals, so Union, Except and Intersect compare references,
            // which match because both filters yield objects from the same list. Here Union gives
            // Ids 1 to 4, Except gives 2 and 3, and Intersect gives 1.
            var unia = zKNaImieniu.Union(urodzeniW1998);
            foreach (var osoba in unia)
            {
                Console.WriteLine(osoba.ToString());
            }
            Console.WriteLine();
            var roznica = zKNaImieniu.Except(urodzeniW1998);
            foreach (var osoba in roznica)
            {
                Console.WriteLine(osoba.ToString());
            }

            Console.WriteLine();
            var iloczynPrzeciecia = zKNaImieniu.Intersect(urodzeniW1998);
            foreach (var osoba in iloczynPrzeciecia)
            {
                Console.WriteLine(osoba.ToString());
            }

            Console.WriteLine();

            var imięINazwisko = osoby.Select(osoba => new
            {
                Id = osoba.Id,
                Imię = osoba.Imię,
                Nazwisko = osoba.Nazwisko
            });

            var dataUrodzenia = osoby.Select(osoba => new
            {
                Id = osoba.Id,
                DataUrodzenia = osoba.DataUrodzenia
            });

            // Pairs the two projections by matching Id; the ToString of each anonymous result
            // prints every property name with its value.
            var połączone = imięINazwisko.Join(dataUrodzenia, imięINazwisko => imięINazwisko.Id, dataUrodzenia => dataUrodzenia.Id,
                (imięINazwisko, dataUrodzenia) => new
                {
                    Id = imięINazwisko.Id,
                    Imię = imięINazwisko.Imię,
                    Nazwisko = imięINazwisko.Nazwisko,
                    DataUrodzenia = dataUrodzenia.DataUrodzenia
                });

            foreach (var osoba in połączone)
            {
                Console.WriteLine(osoba.ToString());
            }

            Console.WriteLine();
        }
    }
}
