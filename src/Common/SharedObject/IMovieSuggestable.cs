/*
 * Describes a suggestable movie: name, link, categories, tags, and checks for photo, projection,
 * minimum spectator note and actor.
 */
using System.Collections.Generic;

namespace Common.SharedObject
{
    public interface IMovieSuggestable
    {
        string Name { get; }
        string Link { get; }
        List<string> GetCategories();
        List<string> GetTags();
        bool HasPromotionalPhoto();
        bool AreadyProjected();
        bool HasMinSpectatorNote(int note);
        bool HasActor(string link);
    }
}
