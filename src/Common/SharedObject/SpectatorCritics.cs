/*
 * Builds per-movie summaries from commentators' critics and holds spectators' numeric votes.
 * CriticsFromCommentsFactory is given the commentators and one movie link. SetUpCritics then runs
 * GetOpinions once for each of the Excellent, JustGood and Bad categories and fills the matching
 * slot of CriticsFromComments. A slot stays null when nobody gave that opinion. Call SetUpCritics
 * before reading those slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Common.SharedObject.User;
using Common.Suggestion.Movie;

namespace Common.SharedObject
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class CriticNote
    {
        [System.Runtime.Serialization.DataMember]
        public int Note { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int VotersCount { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double VotersCountPourcent { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class SpectatorCritics
    {
        public SpectatorCritics()
        {
            Notes = new List<CriticNote>();

        }

        [System.Runtime.Serialization.DataMember]
        public List<CriticNote> Notes { get; set; }

        [System.Runtime.Serialization.DataMember]
        public CriticsFromComments CriticsFromComments { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class CriticsFromComments
    {
        [System.Runtime.Serialization.DataMember]
        public OpinionsOnMovie ExcellentOpinionsOnMovie { get; set; }
        [System.Runtime.Serialization.DataMember]
        public OpinionsOnMovie JustGoodOpinionsOnMovie { get; set; }
        [System.Runtime.Serialization.DataMember]
        public OpinionsOnMovie BadOpinionsOnMovie { get; set; }

        public bool IsReady()
        {
            // True when at least one of the three categories is non-null: the expression reduces
            // to Excellent != null || JustGood != null || Bad != null.
            return !(ExcellentOpinionsOnMovie == null && JustGoodOpinionsOnMovie == null) || BadOpinionsOnMovie != null;
        }
    }


    public class CriticsFromCommentsFactory
    {
        private readonly IEnumerable<Commentator> _commentators;
        private readonly string _movieLink;

        public CriticsFromComments CriticsFromComments { get; private set; }

        /// <summary>
        /// Only allocates the result object; the public constructor chains here, so the
        /// CriticsFromComments property is never null even before SetUpCritics runs.
        /// </summary>
        private CriticsFromCommentsFactory()
        {
            CriticsFromComments = new CriticsFromComments();
        }

        public CriticsFromCommentsFactory(IEnumerable<Commentator> commentators, string movieLink) : this()
        {
            _commentators = commentators;
            _movieLink = movieLink;
        }

        public void SetUpCritics()
        {
            CriticsFromComments.ExcellentOpinionsOnMovie = GetOpinions(MovieOpinionEnum.Excellent);
            CriticsFromComments.JustGoodOpinionsOnMovie = GetOpinions(MovieOpinionEnum.JustGood);
            CriticsFromComments.BadOpinionsOnMovie = GetOpinions(MovieOpinionEnum.Bad);
        }

        /// <summary>
        /// Returns null when no commentator has a critic for this movie and opinion. Otherwise it
        /// returns an OpinionsOnMovie of that type, with one item per distinct sentence and the
        /// number of times it was given.
        /// </summary>
        private OpinionsOnMovie GetOpinions(MovieOpinionEnum movieOpinion)
        {
            OpinionsOnMovie numberOfUserOpinion = null;

            var commentersForMovie = _commentators
                .Where(a => a.Critics.Any(b => b.MovieLink == _movieLink && b.Opinion == movieOpinion))
                .ToList();

            if (commentersForMovie.Any())
            {
                numberOfUserOpinion = new OpinionsOnMovie()
                {
                    Type = movieOpinion
                };

                commentersForMovie.ForEach(commentator =>
                {
                    // SingleOrDefault expects at most one critic per commentator for this movie
                    // and opinion, and throws InvalidOperationException when there are more.
                    var oldOpinion = commentator.Critics.SingleOrDefault(a => a.MovieLink == _movieLink && a.Opinion == movieOpinion);

                    if (oldOpinion != null)
                    {
                        oldOpinion.Sentences.ForEach(sentence =>
                        {
                            // Sentences are compared lower-cased, so "Great" and "great" share one
                            // item and keep the spelling met first. A sentence repeated inside one
                            // critic is counted again.
                            if (!numberOfUserOpinion.Items.Any() || !numberOfUserOpinion.Items.Any(b => b.Sentence.ToLower() == sentence.ToLower()))
                                numberOfUserOpinion.Items.Add(new OpinionsOnMovieItem()
                                {
                                    Sentence = sentence,
                                    NumberOfPerson = 1
                                });
                            else
                            {
                                var numberOfSentence = numberOfUserOpinion.Items.SingleOrDefault(a => a.Sentence.ToLower() == sentence.ToLower());

                                if (numberOfSentence != null)
                                    numberOfSentence.NumberOfPerson++;                            
                            }
                        });
                    }
                });

                // Counts sentences, not people, against every commentator given to the factory.
                // With 4 commentators and items Great=2 and Fun=1, the result is 3 / 4 * 100 = 75,
                // and it can pass 100. The divisor is at least 1 here, because this branch needs a
                // match.
                numberOfUserOpinion.Poucentage = (double)numberOfUserOpinion.Items.Sum(a => a.NumberOfPerson) / _commentators.Count() * 100;
            }

            return numberOfUserOpinion;
        }

    }
}
