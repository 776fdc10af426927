/*
 * Rates a sentence by matching it against three regex phrase lists that are loaded from text files
 * once, when the shared FilesOpinionMapper instance is first requested. GetOpinion then walks
 * those lists in a fixed order. FileMapperFileNames holds the three file names, and the remaining
 * classes are bare data-contract types, one of them carrying a MongoDB document id.
 */
using Common.SharedObject;
using CineBot.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Common
{
    public class Class1
    {
        public Class1()
        {

        }
    }

    /// <summary>
    /// Rates a critic sentence against three phrase lists read from files in a directory set by
    /// CINEBOT_CRITICS_DIR.
    /// </summary>
    public class FilesOpinionMapper
    {
        /// <summary>
        /// Falls back to the fixed default folder when the variable is unset, and Path.Combine
        /// joins each file name onto it.
        /// </summary>
        private static string Directory => Environment.GetEnvironmentVariable("CINEBOT_CRITICS_DIR") ?? @"D:\CineBotData\Critics\";

        private static FilesOpinionMapper instance = null;

        public List<string> ExcellentOpinionExpressions { get; private set; }

        public List<string> JustGoodOpinionExpressions { get; private set; }

        public List<string> BadOpinionExpressions { get; private set; }

        private FilesOpinionMapper()
        {
            // A missing file gives an empty list, so that opinion level can never be returned.
            ExcellentOpinionExpressions = GetOpinionExpressions(FileMapperFileNames.MovieExcellent);
            JustGoodOpinionExpressions = GetOpinionExpressions(FileMapperFileNames.MovieJustGood);
            BadOpinionExpressions = GetOpinionExpressions(FileMapperFileNames.MovieBad);
        }

        /// <summary>
        /// Builds the mapper on first access and returns that same object afterwards, so the files
        /// are read once and later edits to them are not picked up.
        /// </summary>
        public static FilesOpinionMapper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FilesOpinionMapper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Order matters: Excellent is tried first, then JustGood, then Bad, and the first list
        /// with a match wins. Each file line is a pattern searched for in the sentence; text after
        /// "//" on a file line is ignored, and both sides are lowercased.
        /// </summary>
        public MovieOpinionEnum GetOpinion(string sentence)
        {
            // sentence must not be null, since ToLower is called on it. File lines go to
            // Regex.IsMatch as patterns, so characters such as '.' or '*' in them act as regex
            // syntax.
            if (ExcellentOpinionExpressions
                    .Select(a => a.ToLower())
                        .Any(b => Regex.IsMatch(sentence.ToLower(), b.Split(new string[] { "//" }, StringSplitOptions.None)[0].Trim())))
                return MovieOpinionEnum.Excellent;

            else if (JustGoodOpinionExpressions.Select(a => a.ToLower())
                                                    .Any(b => Regex.IsMatch(sentence.ToLower(), b.Split(new string[] { "//" }, StringSplitOptions.None)[0].Trim())))
                return MovieOpinionEnum.JustGood;

            else if (BadOpinionExpressions.Select(a => a.ToLower())
                                                .Any(b => Regex.IsMatch(sentence.ToLower(), b.Split(new string[] { "//" }, StringSplitOptions.None)[0].Trim())))
                return MovieOpinionEnum.Bad;

            return MovieOpinionEnum.None;
        }

        private List<string> GetOpinionExpressions(string filename)
        {
            string filePath = Path.Combine(Directory, filename);

            if (!File.Exists(filePath))
                return new List<string>();

            // Lines are decoded with Encoding.Default, then trimmed and passed through
            // RemoveBlankSpace before any matching.
            return File.ReadAllLines(filePath, Encoding.Default)
                       .Select(a => a.Trim().RemoveBlankSpace()).ToList();
        }
    }

    public class FileMapperFileNames
    {
        public const string MovieExcellent = "quality-movie-excellent.txt";
        public const string MovieJustGood = "quality-movie-just-good.txt";
        public const string MovieBad = "quality-movie-bad.txt";
    }

    [DataContract]
    public class TestClassSerialisation
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// BsonId makes Id the MongoDB document _id, and DataMember also exposes it to
        /// data-contract serializers.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonId]
        [DataMember]
        public MongoDB.Bson.ObjectId Id { get; set; }
    }

    [DataContract]
    public class TestClassConret : TestClassSerialisation
    {
        [DataMember]
        public string FirstName { get; set; }
    }
}
