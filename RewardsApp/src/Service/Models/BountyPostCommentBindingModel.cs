namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// BountyPostCommentBindingModel
    /// </summary>
    public partial class BountyPostCommentBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyPostCommentBindingModel class.
        /// </summary>
        public BountyPostCommentBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyPostCommentBindingModel class.
        /// </summary>
        public BountyPostCommentBindingModel(string bountyId, string comment)
        {
            // Both arguments are required but are only checked when Validate is called.
            BountyId = bountyId;
            Comment = comment;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "bountyId")]
        public string BountyId { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (BountyId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "BountyId");
            }
            // Comment is checked for null before length, so a null comment reports CannotBeNull
            // and not MaxLength.
            if (Comment == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Comment");
            }
            // This branch always runs, because a null Comment has already thrown above.
            if (Comment != null)
            {
                // A length of exactly 1024 UTF-16 code units passes; 1025 throws, and an empty
                // comment passes.
                if (Comment.Length > 1024)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Comment", 1024);
                }
            }
        }
    }
}
