/*
 * Holds the username and password that DefaultMqttClient.Connect sends to the broker and keeps for
 * reconnecting when settings change.
 */
namespace Norlerex.Domain.Mqtt.Client.Credentials
{
    public class DefaultMqttClientCredentials
    {
        public DefaultMqttClientCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Password { get; }
        public string Username { get; }
    }
}
