using System;

namespace R2N2.Models
{
    /// <summary>
    /// Id stays 0 until the API assigns one, and actions are not saved while it is 0.
    /// </summary>
    public class Event
    {
        public Event() { }
        public int Id { get; set; } //Id of Event
        public int UserId { get; set; } //Id of User
        public DateTime DateCreated { get; set; } //Date of entry
    }
}
