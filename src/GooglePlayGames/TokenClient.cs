namespace GooglePlayGames
{
    /// <summary>
    /// A Client to retrieve tokens to authenticate the current logged in user to
    /// backend servers.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Gets a token to use on the backend to perform operations on the server on behalf
        /// of the current user.
        /// </summary>
        string GetAccessToken();

        /// <summary>
        /// Both server-side tokens are issued for the given serverClientId.
        /// </summary>
        string GetAuthorizationCode(string serverClientId);

        string GetIdToken(string serverClientId);

        /// <summary>
        /// Returns the signed-in user's email.
        /// </summary>
        string GetEmail();
    }
}
