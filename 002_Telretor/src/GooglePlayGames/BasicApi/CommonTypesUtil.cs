namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// Utility class for common types used in the API.
    /// </summary>
    public class CommonTypesUtil {
        /// <summary>
        /// Determines whether a <see cref="ResponseStatus"/> indicates success.
        /// This method considers the response to be successful if the
        /// <see cref="ResponseStatus"/> is positive.
        /// </summary>
        /// <returns><c>true</c>, if <see cref="ResponseStatus"/> indicates success, <c>false</c> otherwise.</returns>
        /// <param name="status">The <see cref="ResponseStatus"/> to test.</param>
        public static bool StatusIsSuccess(ResponseStatus status) {
            // Any positive status counts as success; zero and every negative value count as
            // failure.
            return (int)status > 0;
        }
    }
}
