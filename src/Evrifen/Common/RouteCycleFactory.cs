/*
 * Plans how many movies to draw from each liked-tag degree. Build keeps those of 5, 4 and 3 the
 * user has liked tags for. It then adds (degree, count) entries to RouteCycle in rounds until the
 * movie count is used up. RouteCycleModels holds the entries and the queries Build uses.
 */
using Common.SharedObject;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace Evrifen.Common
{
    public class RouteCycleFactory
    {
        private List<int> _degrees = new List<int>() { 5, 4, 3 };
        private IUserSuggestable _user;
        private int _moviesCount;

        public IRouteCycleModels RouteCycle { get; private set; }

        private RouteCycleFactory()
        {
            RouteCycle = new RouteCycleModels();
        }

        public RouteCycleFactory(IUserSuggestable user, int moviesCount) : this()
        {
            this._user = user;
            this._moviesCount = moviesCount;
        }

        public void Build()
        {
            // Degrees failing HasElements are dropped for good. If none pass, RouteCycle stays
            // empty and HasRoute returns false.
            _degrees = _degrees.Where(degree => _user.GetTagsLiked().HasElements(degree)).ToList();

            if (!_degrees.Any())
                return;

            // _moviesCount is checked only between rounds, so it can end below zero. Example with
            // degrees 5,4,3 and 6 movies: round 1 adds (5,3), (4,1) and (3,1), leaving 1. Round 2
            // adds (5,3), (4,3) and (3,3), leaving -8.
            while (_moviesCount > 0)
            {
                int step = 0;

                _degrees.ForEach(degree =>
                {
                    // The first degree in an empty plan, and any degree already in it, gets 3
                    // movies. Otherwise a degree gets 1 when the plan holds exactly two entries or
                    // IsAfterMaxDegree allows it.
                    if (!RouteCycle.HasElements() || RouteCycle.IsMaxDegree(degree))
                    {
                        RouteCycle.Add(degree, 3);
                        _moviesCount = _moviesCount - 3;
                        step++;
                    }
                    else if (RouteCycle.Count() == 2 || RouteCycle.IsAfterMaxDegree(degree))
                    {
                        RouteCycle.Add(degree, 1);
                        _moviesCount--;
                        step++;
                    }
                });

                // step is at most the number of degrees, three, so this holds only when a round
                // added nothing. In that case the largest degree not yet planned gets one movie.
                if (step % 6 == 0)
                {
                    IEnumerable<int> differentDegrees = _degrees.Where(degree => !RouteCycle.HasDegree(degree));
                    if (differentDegrees.Any())
                        RouteCycle.Add(differentDegrees.Max(), 1);
                }
            }
        }

        public bool HasRoute()
        {
            return RouteCycle.HasElements();
        }
    }

    public class RouteCycleModel
    {
        public int TagDegree { get; set; }
        public int MoviesCount { get; set; }

        public RouteCycleModel() { }
    }

    public class RouteCycleModels : List<RouteCycleModel>, IRouteCycleModels
    {
        public void Add(int degree, int moviesCount)

        {
            this.Add(new RouteCycleModel() { TagDegree = degree, MoviesCount = moviesCount });
        }

        public bool HasElements()
        {
            return this.Any();
        }

        public bool HasDegree(int tagDegree)
        {
            return this.Any(a => a.TagDegree == tagDegree);
        }

        public bool IsMaxDegree(int tagDegree)
        {
            // Max over booleans is true when any entry has this degree, so this tells whether the
            // degree is already planned.
            return this.Max(a => a.TagDegree == tagDegree);
        }

        int IRouteCycleModels.Count()
        {
            return this.Count;
        }

        public List<RouteCycleModel> GetElements()
        {
            return this.ToList();
        }

        public bool IsAfterMaxDegree(int degree)
        {
            int max = this.Max(a => a.TagDegree);
            // Must not be called on an empty list, because Max throws. For example, with 5 and 4
            // planned, degree 3 fails because 4 is above it, while with only 5 planned, degree 4
            // passes.
            return (degree < max &&
                    this.All(a => a.TagDegree == max || !(degree < a.TagDegree)));
        }
    }
}
