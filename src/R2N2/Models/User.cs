namespace R2N2.Models
{
    /// <summary>
    /// Form1 fills UserName with EncryptString output, not the plain name.
    /// </summary>
    public class User
    {
        public User() { }
        public string UserName { get; set; } //Windows Name of User
        public int CustomerId { get; set; } // Id of Customer
    }
}
