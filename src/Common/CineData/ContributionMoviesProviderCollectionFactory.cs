/*
 * Keeps per-provider categories of contributed movies and the lookups over them. A provider is
 * found by name, ignoring case; its Categories list is changed in memory and then written back as
 * a whole document through Update. Adding, replacing and deleting a category all depend on that
 * read-modify-replace path, so a change only persists once Update runs. The tag queries scan every
 * provider's categories and return the category names that hold a movie, or all category names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MongoDB.Driver;
using MoreLinq;


namespace Common.CineData
{
    public class ContributionMoviesProviderCollectionFactory : CollectionFactory<ContributionMoviesProvider>
    {
        public ContributionMoviesProviderCollectionFactory(MongoDatabaseBase db, string collectionName)
            : base(db, collectionName)
        {
        }

        /// <summary>
        /// Names are compared in lower case, so "Netflix" and "NETFLIX" find the same provider;
        /// SingleOrDefault throws if two providers differ only by case.
        /// </summary>
        public ContributionMoviesProvider GetProvider(string name)
        {
            return GetCollectionQuery().SingleOrDefault(a => a.Name.ToLower() == name.ToLower());
        }

        /// <summary>
        /// Replaces the stored provider that has the same Id with this object and blocks on Wait
        /// until the write finishes, so callers see the change when the call returns.
        /// </summary>
        public void Update(ContributionMoviesProvider provider)
        {
            var filter = Builders<ContributionMoviesProvider>.Filter.Eq(s => s.Id, provider.Id);
            var task = Db.GetCollection<ContributionMoviesProvider>(CollectionName).ReplaceOneAsync(filter, provider);
            task.Wait();
        }

        /// <summary>
        /// The category is returned whether or not it was added. It gets a fresh Id only when it is
        /// added, which happens when the provider exists and has no category with the exact same
        /// name, compared case-sensitively; if a category already has that name, the argument comes
        /// back unchanged and nothing is written.
        /// </summary>
        public ContributionMoviesCategory AddCategory(string name, ContributionMoviesCategory category)
        {
            var provider = GetProvider(name);
            if (provider != null)
            {
                if (provider.Categories.All(a => a.Name != category.Name))
                {
                    category.Id = Guid.NewGuid();
                    provider.Categories.Add(category);
                    Update(provider);
                }
            }

            return category;
        }

        public void UpdateCategory(string providerName, ContributionMoviesCategory category)
        {
            // A category with no movies is never written, which also stops extra-name changes from
            // being saved for such categories.
            if(category.Movies == null || !category.Movies.Any()) return;

            var provider = GetProvider(providerName);
            if (provider != null)
            {
                var oldCategory = provider.Categories.SingleOrDefault(a => a.Name == category.Name);

                if (oldCategory != null)
                {
                    if (provider.Categories.Any(a => a.Name == category.Name))
                    {
                        // Every category with this name is removed before the new object is added,
                        // so a name stays unique and the passed object replaces the old one
                        // outright.
                        provider.Categories.RemoveWhere(a => a.Name == category.Name);
                        provider.Categories.Add(category);
                        Update(provider);
                    }
                }
            } 
        }

        public void DeleteCategory(string providerName, string categoryName)
        {
            var provider = GetProvider(providerName);
            if (provider != null)
            {
                var category = provider.Categories.SingleOrDefault(a => a.Name == categoryName);
                if (category != null)
                {
                    provider.Categories.Remove(category);
                    Update(provider);
                }
            }
        }

        /// <summary>
        /// Finds the one provider that owns this category Id, then that category's movie list; null
        /// means either no owner was found or the list itself is null.
        /// </summary>
        public List<ContributionMoviesItem> GetMovies(Guid categoryId)
        {
            var db = GetCollectionQuery().SingleOrDefault(a => a.Categories.Any(b => b.Id == categoryId));

            if(db == null)  
                return null;

            var category = db.Categories.SingleOrDefault(a => a.Id == categoryId);

            if (category != null)
                return category.Movies;
            return null;
        }

        public List<string> GetTagsByProviders(string movieName, string year)
        {
            var tags = new List<string>();

            // The movie name is matched ignoring case and the year exactly; for example "Alien"
            // and "1979" collect the name of every category in every provider that lists that
            // movie.
            GetCollectionQuery().ForEach(contributor => contributor.Categories.AsParallel().ForEach(category =>
            {
                if (category.Movies != null && category.Movies.Any(a => a.Name.ToLower() == movieName.ToLower() && a.Year == year))
                    tags.Add(category.Name);
            }));

            // The same category name can come from several providers, so duplicates are removed.
            return tags.Distinct().ToList();
        }

        public void AddExtraNameToCategory(string contributorName, string categoryName, string extraName)
        {
            var provider = GetProvider(contributorName);
            if (provider != null)
            {
                var category = provider.Categories.SingleOrDefault(a => a.Name.ToLower() == categoryName.ToLower());
                if (category != null)
                {
                    if (category.ExtraNames == null)
                        category.ExtraNames = new List<string>();

                    // Duplicate extra names are skipped; a new name is saved through
                    // UpdateCategory, which replaces the category by name.
                    if (category.ExtraNames.All(a => a != extraName))
                    {
                        category.ExtraNames.Add(extraName);
                        UpdateCategory(contributorName, category);
                    }
                }
            }
        }

        public void RemoveExtraNameFromeCategory(string contributorName, string categoryName, string extraName)
        {
            var provider = GetProvider(contributorName);
            if (provider != null)
            {
                var category = provider.Categories.SingleOrDefault(a => a.Name.ToLower() == categoryName.ToLower());
                if (category?.ExtraNames != null)
                {
                    // Removes every exact occurrence of the extra name, then saves the category.
                    category.ExtraNames = category.ExtraNames.Where(a => a != extraName).ToList();
                    UpdateCategory(contributorName, category);
                }
            }
        }

        /// <summary>
        /// Category names from all providers are lowered, deduplicated and joined with commas;
        /// "Action", "action" and "Drama" give "action,drama".
        /// </summary>
        public string GetTagsByProviders()
        {
            return GetCollectionQuery().SelectMany(a => a.Categories).Select(a => a.Name.ToLower()).DistinctBy(s => s).Aggregate((a, b) => a + "," + b);
        }
    }
}
