/*
 * Runs the program's entry point once, captures its console output under the invariant culture,
 * and checks each blank-line-separated block against the expected query results. The static field
 * bloki is filled during type initialization, so every test reads the same captured output.
 * Helpers read record ids from lines such as "1. ..." and call the program's private obliczWiek
 * through reflection to recompute ages from the printed dates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace LinqToObject
{
    public class ProgramTesty
    {
        /// <summary>
        /// Must stay above bloki, because static initializers run in textual order and uruchom
        /// already needs this type.
        /// </summary>
        private static readonly Type program = Type.GetType("LinqToObject.Program, LinqToObject");
        private static readonly string[][] bloki = uruchom();

        // Uruchamia Main programu i dzieli to, co wypisał, na bloki rozdzielone pustym wierszem.
        private static string[][] uruchom()
        {
            TextWriter konsola = Console.Out;
            CultureInfo kultura = CultureInfo.CurrentCulture;
            StringWriter wyjście = new StringWriter();
            Console.SetOut(wyjście);
            // The invariant culture fixes how dates and decimals are printed, so the "D" parsing
            // and the average string in the tests match exactly.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            program.Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            CultureInfo.CurrentCulture = kultura;
            Console.SetOut(konsola);
            string n = Environment.NewLine;
            // For example, "A\nB\n\nC" becomes [["A","B"],["C"]], so one blank line separates two
            // blocks.
            return wyjście.ToString().Split(n + n).Select(blok => blok.Split(n)).ToArray();
        }

        private static int obliczWiek(DateTime dataUrodzenia)
        {
            MethodInfo metoda = program.GetMethod("obliczWiek", BindingFlags.NonPublic | BindingFlags.Static);
            return (int)metoda.Invoke(null, new object[] { dataUrodzenia });
        }

        private static int[] identyfikatory(IEnumerable<string> wiersze)
        {
            // Takes the text before the first dot, so "4. Borys Malinowski" gives 4.
            return wiersze.Select(wiersz => int.Parse(wiersz.Split('.')[0])).ToArray();
        }

        private static int[] wiekiZapytania()
        {
            // Skips the header line and reads the five query rows. Each row's date sits between
            // parentheses and is parsed with the invariant long date pattern.
            return bloki[0].Skip(1).Take(5)
                .Select(wiersz => obliczWiek(DateTime.ParseExact(wiersz.Split('(', ')')[1], "D", CultureInfo.InvariantCulture)))
                .ToArray();
        }

        [Fact]
        public void ZapytanieWypisujeStarszychOdDwudziestuOdNajstarszego()
        {
            Assert.Equal("Wynik zapytania:", bloki[0][0]);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, identyfikatory(bloki[0].Skip(1).Take(5)).OrderBy(id => id));
            int[] wieki = wiekiZapytania();
            Assert.All(wieki, wiek => Assert.True(wiek > 20));
            // The ages must already equal their descending sort, which means the oldest person is
            // printed first.
            Assert.Equal(wieki.OrderByDescending(wiek => wiek), wieki);
        }

        [Fact]
        public void SredniNajmniejszyINajwiekszyWiekWszystkichIZapytania()
        {
            int[] wieki = wiekiZapytania();
            string średni = wieki.Average().ToString(CultureInfo.InvariantCulture);
            string najmniejszy = wieki.Min().ToString();
            string największy = wieki.Max().ToString();
            // The output must give the average twice, then the minimum twice, then the maximum
            // twice. The average uses a dot as its decimal separator, e.g. 22.4.
            Assert.Equal(new[] { średni, średni, najmniejszy, najmniejszy, największy, największy },
                bloki[0].Skip(6).Concat(bloki[1]).Concat(bloki[2]));
        }

        [Fact]
        public void PierwszaOsobaPierwszaBezKIImionaNaK()
        {
            Assert.StartsWith("1. Karol Nowicki", bloki[3][0]);
            Assert.StartsWith("4. Borys Malinowski", bloki[3][1]);
            Assert.Equal(new[] { "False", "True" }, bloki[3].Skip(2).Take(2));
        }

        [Fact]
        public void GrupujePoRoczniku()
        {
            Assert.Equal("Rocznik 1998", bloki[3][4]);
            Assert.Equal(new[] { 1, 4 }, identyfikatory(bloki[3].Skip(5)));
            Assert.Equal("Rocznik 1999", bloki[4][0]);
            Assert.Equal(new[] { 2, 3, 5 }, identyfikatory(bloki[4].Skip(1)));
        }

        [Fact]
        public void SumaRoznicaIIloczynZbiorow()
        {
            Assert.Equal(new[] { 1, 2, 3, 4 }, identyfikatory(bloki[5]));
            Assert.Equal(new[] { 2, 3 }, identyfikatory(bloki[6]));
            Assert.Equal(new[] { 1 }, identyfikatory(bloki[7]));
        }

        [Fact]
        public void LaczyImionaZDatamiUrodzeniaPoId()
        {
            Assert.Equal(5, bloki[8].Length);
            // The date uses the invariant general format MM/dd/yyyy HH:mm:ss.
            Assert.Equal("{ Id = 1, Imię = Karol, Nazwisko = Nowicki, DataUrodzenia = 06/05/1998 00:00:00 }", bloki[8][0]);
        }

        [Fact]
        public void WiekJestOJedenMniejszyPrzedTegorocznymiUrodzinami()
        {
            DateTime dziś = DateTime.Today;
            Assert.Equal(30, obliczWiek(dziś.AddYears(-30)));
            // A birthday that falls tomorrow has not yet been reached this year, so the age is
            // still 29.
            Assert.Equal(29, obliczWiek(dziś.AddYears(-30).AddDays(1)));
        }
    }
}
