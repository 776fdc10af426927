/*
 * Names the user news sentence kinds: Movie, CinemaActor and Tag.
 */
namespace Evrifen
{
    public enum UserNewsSentenceType
    {
        Movie,
        CinemaActor,
        Tag
    }
}
