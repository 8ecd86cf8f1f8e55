/*
 * Names one real-name authentication record by RealNameAuthId and carries an optional
 * IsAuthenticated flag; Newtonsoft.Json maps both to JSON keys. Its Validate method performs no
 * checks, so every instance passes.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class RealNameAuthAuditBindingModel
    {
         /// <summary>
         /// Without arguments, RealNameAuthId is never assigned, so callers must set it before use.
         /// </summary>
         public RealNameAuthAuditBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// RealNameAuthAuditBindingModel class.
                 /// </summary>
        public RealNameAuthAuditBindingModel(System.Guid realNameAuthId, bool? isAuthenticated = default(bool?))
        {
            // RealNameAuthId is a non-nullable Guid and cannot be null, unlike IsAuthenticated,
            // which may stay null.
            RealNameAuthId = realNameAuthId;
            IsAuthenticated = isAuthenticated;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "realNameAuthId")]
        public System.Guid RealNameAuthId {get; set;}

        [JsonProperty(PropertyName = "isAuthenticated")]
        public bool? IsAuthenticated {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
        }
    }
}
