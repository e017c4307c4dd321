/*
 * Spine contract that creates an attachment of a given type and name for a skin.
 */
namespace Spine {
	public interface AttachmentLoader {
		Attachment NewAttachment (Skin skin, AttachmentType type, string name);
	}

	public enum AttachmentType {
		region, regionsequence, boundingbox
	}
}
