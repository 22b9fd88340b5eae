/*
 * Platform share call that takes request text, message text, a subject title and a file path.
 */
namespace Pelsara.Sharing {

    public interface ISharePlugin {

        #region methods

        void Share(string requestText, string messageText, string subjectTitle, string filePath);

        #endregion

    }

}
