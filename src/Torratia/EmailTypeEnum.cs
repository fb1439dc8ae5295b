/*
 * Tells whether an email is treated as sent or received.
 */
namespace Torratia
{
    public enum EmailTypeEnum
    {
        SendEmailType,
        ReceiveEmailType
    }
}
