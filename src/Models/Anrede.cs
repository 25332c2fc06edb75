namespace BWPMModels
{
    /// <summary>
    /// Row of the table Anrede.
    /// </summary>
    public class Anrede
    {
        public int ID { get; set; }
        public string mutierer { get; set; }
    }
}
