/*
 * Shape for deserialized data: an array of cars, each with a name and its model names.
 */
namespace WelsaNia.Model
{
    public class Rootobject
    {
        public Car[] cars { get; set; }
    }

    public class Car
    {
        public string name { get; set; }
        public string[] models { get; set; }
    }

}
