/*
 * Exception raised for an invalid outstation number, carrying a message.
 */
using java.lang;

public class InvalidOutstationNumber : Exception {

    public InvalidOutstationNumber(string message) : base(message) {
    }

}
