namespace allalor.screenmanager
{
    /// <summary>
    /// Screen response.
    /// </summary>
    public class ScreenResponse
    {
        /// <summary>
        /// Gets or sets the user response.
        /// </summary>
        /// <value>
        /// The user response.
        /// </value>
        public EScreenResponse UserResponse { get; set; }

        /// <summary>
        /// Gets or sets the screen.
        /// </summary>
        /// <value>
        /// The screen.
        /// </value>
        public BaseScreen Screen { get; set; }

        /// <summary>
        /// The ==.
        /// </summary>
        /// <param name="aScreenResponse">A screen response.</param>
        /// <param name="aUserResponse">A user response.</param>
        /// <returns>The result.</returns>
        public static bool operator ==(ScreenResponse aScreenResponse, EScreenResponse aUserResponse)
        {
            return aScreenResponse != null && aScreenResponse.UserResponse == aUserResponse;
        }

        /// <summary>
        /// The ==.
        /// </summary>
        /// <param name="aUserResponse">A user response.</param>
        /// <param name="aScreenResponse">A screen response.</param>
        /// <returns>The result.</returns>
        public static bool operator ==(EScreenResponse aUserResponse, ScreenResponse aScreenResponse)
        {
            return aScreenResponse != null && aScreenResponse.UserResponse == aUserResponse;
        }

        /// <summary>
        /// The !=.
        /// </summary>
        /// <param name="aScreenResponse">A screen response.</param>
        /// <param name="aUserResponse">A user response.</param>
        /// <returns>The result.</returns>
        public static bool operator !=(ScreenResponse aScreenResponse, EScreenResponse aUserResponse)
        {
            return aScreenResponse == null || aScreenResponse.UserResponse != aUserResponse;
        }

        /// <summary>
        /// The !=.
        /// </summary>
        /// <param name="aUserResponse">A user response.</param>
        /// <param name="aScreenResponse">A screen response.</param>
        /// <returns>The result.</returns>
        public static bool operator !=(EScreenResponse aUserResponse, ScreenResponse aScreenResponse)
        {
            return aScreenResponse == null || aScreenResponse.UserResponse != aUserResponse;
        }

        /// <summary>
        /// The on equals.
        /// </summary>
        /// <param name="aObject">A object.</param>
        /// <returns>The result.</returns>
        public override bool Equals(object aObject)
        {
            ScreenResponse tempResponse = aObject as ScreenResponse;
            return this.Equals(tempResponse);
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="aObject">A object.</param>
        /// <returns>The result.</returns>
        public bool Equals(ScreenResponse aObject)
        {
            if (aObject == null)
            {
                return false;
            }

            return this.UserResponse == aObject;
        }

        /// <summary>
        /// The on get hash code.
        /// </summary>
        /// <returns>The result.</returns>
        public override int GetHashCode()
        {
            return this.UserResponse.GetHashCode();
        }
    }
}
