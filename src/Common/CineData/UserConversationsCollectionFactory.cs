/*
 * Keeps one document per user that groups conversations by provider. A user is found by the sender
 * id inside the chosen provider's conversation group. AddUserConversation either creates the user
 * with its first conversation or appends to the existing user, then saves the whole document
 * again. The same find-modify-replace pattern handles location and email activation. Separate
 * lookups return users by id list or by email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;

namespace Common.CineData
{
    public class UserConversationsCollectionFactory : CollectionFactory<UserConversations>
    {
        public UserConversationsCollectionFactory(MongoDB.Driver.MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        public UserConversations GetUserWithConversations(string senderId, ProviderConversationType type)
        {
            // Each provider type searches its own sub-object's SenderId, and None returns null. An
            // enum value outside the listed cases throws ArgumentOutOfRangeException.
            // SingleOrDefault throws when two users share a sender id under one provider.
            switch (type)
            {
                case ProviderConversationType.Facebook:
                    return GetCollectionQuery().SingleOrDefault(a => a.FacebookConversations.SenderId == senderId);
                case ProviderConversationType.MicrosoftEmulator:
                    return GetCollectionQuery().SingleOrDefault(a => a.MicrosoftEmulatorConversations.SenderId == senderId);
                case ProviderConversationType.Skype:
                    return GetCollectionQuery().SingleOrDefault(a => a.SkypeConversations.SenderId == senderId);
                case ProviderConversationType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
            return null;
        }

        public void AddNewUserWithConversations(string senderId, ProviderConversationType type, Conversation conversation)
        {
            // conversation.UserInfo must be set, because the new user takes its name from it.
            var item = new UserConversations(senderId, type, conversation.UserInfo.UserName);
            item.AddConversation(type, conversation);
            Add(item);
        }

        public void UpdateUserWithConversations(UserConversations conversations)
        {
            var filter = MongoDB.Driver.Builders<UserConversations>.Filter.Eq(s => s.Id, conversations.Id);
            // Replaces the whole document matched by Id and blocks until done.
            Db.GetCollection<UserConversations>(CollectionName).ReplaceOneAsync(filter, conversations).Wait();
        }

        public void AddUserConversation(string senderId, ProviderConversationType type, Conversation conversation)
        {
            var userconversation = GetUserWithConversations(senderId, type);
            if (userconversation == null)
            {
                AddNewUserWithConversations(senderId, type, conversation);
            }
            else
            {
                // The stored name is refreshed from each new conversation's user info.
                userconversation.Name = conversation.UserInfo.UserName;
                userconversation.AddConversation(type, conversation);
                UpdateUserWithConversations(userconversation);
            }
        }

        public List<Conversation> GetPreviousConversations(string senderId, ProviderConversationType type, int offset)
        {
            var userconversation = GetUserWithConversations(senderId, type);
            // Gives null when the user is not found.
            var conversations = userconversation?.GetConversations(type);
            // Newest first, at most offset items, so offset 5 from 12 conversations returns the 5
            // most recent.
            return conversations?.OrderByDescending(o => o.CreatedDate).Take(offset).ToList();
        }

        public void SetLocation(string senderid, ProviderConversationType type, UserLocation location)
        {
            var userConv = GetUserWithConversations(senderid, type);
            // Returns silently when the user is unknown.
            if (userConv == null) return;
            userConv.UserLocation = location;
            UpdateUserWithConversations(userConv);
        }

        public void ActivateEmail(string id)
        {
            var userconversation = GetCollectionQuery().SingleOrDefault(a => a.Id == id);
            if (userconversation == null) return;
            // The matched user must already hold an Email object, since only its flag is set
            // before the save.
            userconversation.Email.EmailIsActivated = true;
            UpdateUserWithConversations(userconversation);
        }

        public List<UserConversations> GetUsersAsContact(List<string> userids)
        {
            var userconversation =
                GetCollectionQuery().ToList().Where(a => userids.Any(b => b == a.Id)).ToList();
            return userconversation.ToList();
        }

        public bool UserExistByEmail(string email)
        {
            // Users without an Email never match.
            return GetCollectionQuery().Any(a => a.Email != null && a.Email.Email == email);
        }
        public UserConversations GetUserByEmail(string email)
        {
            // Throws if more than one user has this email.
            return GetCollectionQuery().SingleOrDefault(a => a.Email != null && a.Email.Email == email);
        }

        public List<UserConversations> GetUsersByEmails(List<string> emails)
        {
            // Returns users whose email appears in the list. Emails with no user add nothing.
            return GetCollectionQuery().Where(a => a.Email != null && emails.Contains(a.Email.Email)).ToList();

        }
    }
}
