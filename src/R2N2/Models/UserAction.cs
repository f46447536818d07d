using System;

namespace R2N2.Models
{
    /// <summary>
    /// One action is recorded per shown tip. Ignored is reset to true and cleared only when the
    /// balloon is clicked.
    /// </summary>
    public class UserAction
    {
        public UserAction() { }

        public int EventId { get; set; } //Id of Event
        public int UserId { get; set; } //Id of User
        public int FactId { get; set; } //Id of Factoid
        public bool Ignored { get; set; } //The User ignored the fact
        public bool ClickedAnswer { get; set; } //The User didn't ignore the fact
        public bool ClickedLink { get; set; } //The User clicked through to the factoid
        public DateTime DateCreated { get; set; } //Date of entry

    }
}
