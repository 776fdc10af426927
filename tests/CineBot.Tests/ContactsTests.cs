/*
 * Tests UserContactsSystem, which records for each contact the movies shared, notified, proposed,
 * asked about and booked, each with a sent or received state, and gathers every contact id it has
 * seen. The booking tests check that a second booking for the same movie updates the first, that a
 * seance update moves the booked time, and which bad inputs throw. The last test checks the date
 * text on MovieProjectedBooked, when a booking is ready to notify, and when it counts as past in
 * Paris time.
 */
using System;
using CineBot.Utilities;
using Common.SharedObject;
using Xunit;

namespace CineBot.Tests
{
    public class ContactsTests
    {
        [Fact]
        public void SharingRecordsPerUser()
        {
            var contacts = new UserContactsSystem();
            contacts.AddSharedMovies("u1", "m1", UserPropagatedItemState.sent);
            // A second share for the same contact and movie with another state is expected to be
            // ignored, leaving one record in the sent state.
            contacts.AddSharedMovies("u1", "m1", UserPropagatedItemState.received);
            contacts.AddNotifiedMovie("u2", "m2", UserPropagatedItemState.sent);
            contacts.AddProposedMovie("u1", "m3", UserPropagatedItemState.sent);
            contacts.AddAskAdviceMovie("u3", "m4", UserPropagatedItemState.received);

            Assert.True(contacts.AreadySharedMovie("u1", "m1"));
            Assert.False(contacts.AreadySharedMovie("u1", "m2"));
            // Record kinds are kept apart: a notification for u2 does not count as a share.
            Assert.False(contacts.AreadySharedMovie("u2", "m2"));
            Assert.True(contacts.AreadyNotifiedMovie("u2", "m2"));
            Assert.True(contacts.AreadyProposedMovie("u1", "m3"));
            Assert.True(contacts.AreadyAskAdviceMovie("u3", "m4"));
            var shared = Assert.Single(contacts.SharedItems);
            Assert.Equal(UserPropagatedItemState.sent, Assert.Single(shared.MoviesShared).State);
            // Users collects each contact id in first-seen order, whatever kind of record brought
            // it in.
            Assert.Equal(new[] { "u1", "u2", "u3" }, contacts.Users);

            // Adding an id that is already known adds no duplicate.
            contacts.AddUser("u1");
            contacts.RemoveUser("u2");
            Assert.Equal(new[] { "u1", "u3" }, contacts.Users);
        }

        [Fact]
        public void BookingsAndTheirErrors()
        {
            var contacts = new UserContactsSystem();
            var time = new DateTime(2030, 5, 4, 18, 0, 0);
            var booking = new MovieProjectedBooked { Url = "m1", Time = time, Contacts = { "u1" } };
            contacts.AddBookedItem(booking, UserPropagatedItemState.sent);
            // The second booking for the same Url updates the stored booking instead of adding
            // one. The single booking ends with the later time, and the new contact u2 joins
            // Users.
            contacts.AddBookedItem(new MovieProjectedBooked { Url = "m1", Time = time.AddDays(1), Contacts = { "u1", "u2" } }, UserPropagatedItemState.sent);

            // The lookup is expected to match on Url alone when the state is none.
            Assert.True(contacts.AreadyBookedMovie(new MovieProjectedBooked { Url = "m1" }, UserPropagatedItemState.none));
            Assert.False(contacts.AreadyBookedMovie(new MovieProjectedBooked { Url = "m2" }, UserPropagatedItemState.none));
            Assert.Equal(time.AddDays(1), Assert.Single(contacts.BookedItems.Movies).Time);
            Assert.Equal(new[] { "u1", "u2" }, contacts.Users);

            var seance = new UserSeanceChoosed { Room = "Le Grand Rex", Format = "VF", Seance = "20:30" };
            // The stored object is the first booking added, changed in place. Its day is kept and
            // the seance hour replaces the time: 18:00 with a 20:30 seance gives 20:30, two hours
            // later.
            contacts.UpdateSeanceBookedItem(new MovieProjectedBooked { Url = "m1", Time = time, Seance = seance, Contacts = { "u2" } });
            Assert.Equal(time.AddHours(2), booking.Time);
            // GetSeance joins the room, format and seance time into one sentence.
            Assert.Equal("Le Grand Rex au format VF à 20:30", booking.Seance.GetSeance());

            // An unknown contact, an unknown movie Url, or either one on removal is each expected
            // to throw a plain Exception.
            Assert.Throws<Exception>(() => contacts.UpdateSeanceBookedItem(new MovieProjectedBooked { Url = "m1", Contacts = { "inconnu" } }));
            Assert.Throws<Exception>(() => contacts.UpdateSeanceBookedItem(new MovieProjectedBooked { Url = "m9", Contacts = { "u1" } }));
            Assert.Throws<Exception>(() => contacts.RemoveBookedItem("inconnu", "m1"));
            Assert.Throws<Exception>(() => contacts.RemoveBookedItem("u1", "m9"));
            // A known contact and Url remove the only booking.
            contacts.RemoveBookedItem("u1", "m1");
            Assert.Empty(contacts.BookedItems.Movies);
        }

        [Fact]
        public void BookedMovieDatesAndNotification()
        {
            var today = new MovieProjectedBooked { Time = DateTime.Now, Seance = new UserSeanceChoosed { Seance = "23:59" } };
            // A booking for today reads "aujourd'hui " with a trailing space. Other days read as a
            // French weekday, a two-digit day and a month name.
            Assert.Equal("aujourd'hui ", today.GetDateToWatch());
            Assert.Equal("samedi 04 mai", new MovieProjectedBooked { Time = new DateTime(2030, 5, 4) }.GetDateToWatch());

            // The today booking with a seance is ready to notify until SetNotifiedState runs. A
            // booking three days ahead, or one with no seance, is not ready.
            Assert.True(today.IsReadyToNotify());
            today.Seance.SetNotifiedState();
            Assert.False(today.IsReadyToNotify());
            today.Seance.SetNotifiedAfterBooked();
            Assert.True(today.Seance.IsNotifiedAfterBooked);
            Assert.False(new MovieProjectedBooked { Time = DateTime.Now.AddDays(3), Seance = new UserSeanceChoosed { Seance = "23:59" } }.IsReadyToNotify());
            Assert.False(new MovieProjectedBooked { Time = DateTime.Now }.IsReadyToNotify());

            // The expected results treat any booking on the current Paris day or earlier as past,
            // even at a later hour. A booking on a later day is not past, and neither is an unset
            // Time (DateTime.MinValue).
            Assert.True(today.BookedDateIsPast());
            var parisToday = Utility.ParisDateTime(DateTime.Now).Date;
            Assert.True(new MovieProjectedBooked { Time = parisToday.AddHours(20) }.BookedDateIsPast());
            Assert.True(new MovieProjectedBooked { Time = parisToday.AddDays(-3) }.BookedDateIsPast());
            Assert.False(new MovieProjectedBooked { Time = parisToday.AddDays(1).AddHours(20) }.BookedDateIsPast());
            Assert.False(new MovieProjectedBooked { Time = DateTime.Now.AddDays(3) }.BookedDateIsPast());
            Assert.False(new MovieProjectedBooked().BookedDateIsPast());
        }
    }
}
