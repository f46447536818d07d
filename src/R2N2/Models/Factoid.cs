using System;

namespace R2N2.Models
{
    /// <summary>
    /// Question is shown in the balloon tip, and Answer and Link are shown in FactDisplay.
    /// </summary>
    public class Factoid
    {
        public Factoid() { }
        public int Id { get; set; } //Id of entry
        public string? Question { get; set; } //title of Factoid
        public string? Answer { get; set; } //Body of Factoid
        public string? Link { get; set; } //URL of Factoid
        public DateTime? DateCreated { get; set; } //Date of entry
    }
}
