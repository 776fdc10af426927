/*
 * Process-wide access point to the MongoDB database and to one collection factory per collection.
 * Instance builds the context on first read, and the constructor creates the single database
 * handle that all factories share. Each factory property builds its factory on first read, bound
 * to a fixed collection name, and caches it in a private field. Later reads return the same
 * object.
 */
using Common.CineData.CollectionFactory;
using MongoDB.Driver;

namespace Common.CineData
{
    public class MongoContext
    {
        /// <summary>
        /// Holds the only context, created the first time Instance is read.
        /// </summary>
        private static MongoContext _instance;
        /// <summary>
        /// These fields back the factory properties below. Each stays null until its property is
        /// first read, and after that it holds the factory for the rest of the process.
        /// </summary>
        private CategoryResumCollectionFactory _categoryResumFactory;
        private SeriesCollectionFactory _seriesFactory;
        private CinemaCollectionFactory _cinemaFactory;
        private PersonCollectionFactory _personFactory;
        private UserConversationsCollectionFactory _userConversationFactory;
        private CommentatorCollectionFactory _commentatorCollectionFactory;
        private ContributionMoviesProviderCollectionFactory _contributionMoviesProviderCollectionFactory;
        private QuestionsCollectionFactory _questionTagMoviesCollectionFactory;
        private TrailerCollectionFactory _trailerCollectionFactory;
        private NewsCollectionFactory _newsCollectionFactory;
        private MoviesToSuggestCollectionFactory _moviesToSuggest;
        private ProjectedMovieCollectionFactory _projectedMovies;
        private ProjectingRoomCollection _projectionRoom;

        /// <summary>
        /// Set once in the constructor and passed to every factory, so all collections use one
        /// client and one database.
        /// </summary>
        private MongoDatabaseBase Db { get; set; }

        /// <summary>
        /// Private, so callers reach the context only through Instance.
        /// </summary>
        private MongoContext(string name)
        {
            // Connects to the "cinebot" database on localhost:27017 and authenticates against that
            // same database, with the user and password of CINEBOT_MONGO_USER and
            // CINEBOT_MONGO_PASSWORD. Creating the client does not contact the server, so
            // connection or login errors only appear on the first operation.
            var settings = new MongoClientSettings
            {
                Credentials = new[] {MongoCredential.CreateCredential("cinebot", System.Environment.GetEnvironmentVariable("CINEBOT_MONGO_USER") ?? "<username>", System.Environment.GetEnvironmentVariable("CINEBOT_MONGO_PASSWORD") ?? "<password>")},
                Server = new MongoServerAddress("localhost", 27017)
            };

            var realdb = new MongoClient(settings).GetDatabase("cinebot");
            // The factories take MongoDatabaseBase, so the interface that GetDatabase returns is
            // cast. With as, an object of another type gives a null Db instead of throwing.
            Db = realdb as MongoDatabaseBase;
        }

        /// <summary>
        /// The first read builds the context and stores it. Every later read returns that stored
        /// object.
        /// </summary>
        public static MongoContext Instance => _instance ?? (_instance = new MongoContext(null));

        public CategoryResumCollectionFactory CategoryResumFactory
        {
            get
            {
                // Bound to the "CategoriesResum" collection.
                return _categoryResumFactory ?? (_categoryResumFactory = new CategoryResumCollectionFactory(Db, "CategoriesResum"));
            }
        }




        public SeriesCollectionFactory SeriesFactory
        {
            get
            {
                // Bound to the "Series" collection.
                return _seriesFactory ?? (_seriesFactory = new SeriesCollectionFactory(Db, "Series"));
            }
        }

        public CinemaCollectionFactory CinemaFactory
        {
            get
            {
                // Bound to the "Cinema" collection.
                return _cinemaFactory ?? (_cinemaFactory = new CinemaCollectionFactory(Db, "Cinema"));
            }
        }

        public PersonCollectionFactory PersonFactory
        {
            get
            {
                // Bound to the "Person" collection.
                return _personFactory ?? (_personFactory = new PersonCollectionFactory(Db, "Person"));
            }
        }

        /// <summary>
        /// The same create-on-first-read pattern, written as expression-bodied properties. Each
        /// factory is tied to the collection name in its own line.
        /// </summary>
        public UserConversationsCollectionFactory UserConversationFactory => _userConversationFactory ?? (_userConversationFactory = new UserConversationsCollectionFactory(Db, "UserConversations"));
        public CommentatorCollectionFactory CommentatorCollectionFactory => _commentatorCollectionFactory ?? (_commentatorCollectionFactory = new CommentatorCollectionFactory(Db, "Commentators"));
        public ContributionMoviesProviderCollectionFactory ContributionMoviesProviderCollectionFactory => _contributionMoviesProviderCollectionFactory ?? (_contributionMoviesProviderCollectionFactory = new ContributionMoviesProviderCollectionFactory(Db, "ContributionMoviesProvider"));
        /// <summary>
        /// The property name differs from the type it returns. It gives a
        /// QuestionsCollectionFactory bound to "QuestionOnTagMovies".
        /// </summary>
        public QuestionsCollectionFactory QuestionTagMoviesCollectionFactory => _questionTagMoviesCollectionFactory ?? (_questionTagMoviesCollectionFactory = new QuestionsCollectionFactory(Db, "QuestionOnTagMovies"));
        public TrailerCollectionFactory TrailerCollectionFactory => _trailerCollectionFactory ?? (_trailerCollectionFactory = new TrailerCollectionFactory(Db, "Trailers"));
        public NewsCollectionFactory NewsCollectionFactory => _newsCollectionFactory ?? (_newsCollectionFactory = new NewsCollectionFactory(Db, "News"));

        public MoviesToSuggestCollectionFactory MoviesToSuggest
        {
            get
            {
                // Bound to the "MoviesToSuggest" collection.
                return _moviesToSuggest ?? (_moviesToSuggest = new MoviesToSuggestCollectionFactory(Db, "MoviesToSuggest"));
            }
        }

        /// <summary>
        /// Bound to the "ProjectedMovies" collection.
        /// </summary>
        public ProjectedMovieCollectionFactory ProjectedMovies
            =>
                _projectedMovies ??
                (_projectedMovies = new ProjectedMovieCollectionFactory(Db, "ProjectedMovies"));


        /// <summary>
        /// Returns a ProjectingRoomCollection bound to "ProjectionRooms", built with the same lazy
        /// pattern as the factories.
        /// </summary>
        public ProjectingRoomCollection ProjectionRoom
            =>
                _projectionRoom??(_projectionRoom= new ProjectingRoomCollection(Db, "ProjectionRooms"));
    }
}
