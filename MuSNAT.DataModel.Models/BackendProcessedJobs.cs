using System;
using System.Data.Entity;

namespace MuSNAT.DataModel.Models
{
    /// <summary>
    /// This class is used to model a receiver job processed by the backend, to which epochs belong.
    /// </summary>
    public class BackendProcessedJobs
    {
        /// <summary>
        /// Surrogate primary key assigned by the database. Epochs refer to it through their scalar
        /// Job key.
        /// </summary>
        public ulong Id { get; set; }
    }
}
