namespace Renvenor.BRAVEBEX.ConfigEditor.Defs
{
    /// <summary>
    /// How a rule verifies its target.
    /// </summary>
    public enum VerifyOption
    {
        NONE
    }

    /// <summary>
    /// Whether a rule is in use.
    /// </summary>
    public enum StateOption
    {
        ACTIVE,
        INACTIVE
    }

    /// <summary>
    /// The service a rule verifies.
    /// </summary>
    public enum ServiceOption
    {
        DATABASE
    }

    /// <summary>
    /// One verification rule: a row of the panel's grid.
    /// </summary>
    public class Rule
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public VerifyOption Verify { get; set; }
        public StateOption State { get; set; }
        public string Target { get; set; }
        public int Timeout { get; set; }
        public ServiceOption Service { get; set; }
        public string Parameters { get; set; }

        /// <summary>
        /// For XML serialization.
        /// </summary>
        public Rule()
        {
        }

        public Rule(int id, string name, VerifyOption verify, StateOption state, string target, int timeout, ServiceOption service, string parameters)
        {
            Id = id;
            Name = name;
            Verify = verify;
            State = state;
            Target = target;
            Timeout = timeout;
            Service = service;
            Parameters = parameters;
        }
    }
}
