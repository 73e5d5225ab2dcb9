/*
 * Holds a fixed catalogue of ten car specs, built in the constructor, and looks them up by id.
 * SetCarData fills the list in id order from 0 to 9. Along the list, price rises from 15000 to
 * 500000 and hp never falls, while power and brake never rise. GetCarData searches linearly, and
 * for an id not in the list it returns a new record with Car1's values instead of failing. The max
 * constants are public but are not read anywhere in this class.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarListData{
    public const float maxSpeed = 140;
    public const float maxPower = 0.035f;
    public const float maxBrake = 0.01f;
    public const float maxHp = 160;
    public const float maxNitro = 10;

    List<CarData> carList;

    /// <summary>
    /// The list is filled in the constructor, so GetCarData works as soon as an instance exists.
    /// </summary>
    public CarListData() {        
        carList = new List<CarData> ();
        SetCarData ();
    }

    void SetCarData() {
        // One local is reused for every entry. Because CarData is a struct, each Add stores a
        // copy, and the new CarData() before each entry resets every field.
        CarData car;
        
        car = new CarData ();
        car.id = 0;
        car.carName = "Car1"; 
        car.speed = 100;
        car.power = 0.1f;
        car.brake = 0.03f;
        car.hp = 100;
        car.nitro = 0;
        car.price = 15000;        
        carList.Add(car);

        car = new CarData ();
        car.id = 1;
        car.carName = "Car2";
        car.speed = 100;
        car.power = 0.09f;
        car.brake = 0.025f;
        car.hp = 110;
        car.nitro = 0;
        car.price = 20000;        
        carList.Add(car);

        car = new CarData();
        car.id = 2;
        car.carName = "Car3";
        car.speed = 100;
        car.power = 0.08f;
        car.brake = 0.025f;
        car.hp = 120;
        car.nitro = 0;
        car.price = 30000;
        carList.Add(car);

        car = new CarData ();
        car.id = 3;
        car.carName = "Car4";
        car.speed = 100;
        car.power = 0.075f;
        car.brake = 0.025f;
        car.hp = 130;
        car.nitro = 0;
        car.price = 60000;        
        carList.Add(car);

        car = new CarData();
        car.id = 4;
        car.carName = "Car5";
        car.speed = 100;
        car.power = 0.07f;
        car.brake = 0.02f;
        car.hp = 140;
        car.nitro = 0;
        car.price = 100000;
        carList.Add(car);

        // From Car6 on, speed rises from 100 to 120 and nitro becomes nonzero, climbing to 8 at
        // Car10.
        car = new CarData();
        car.id = 5;
        car.carName = "Car6";
        car.speed = 120;
        car.power = 0.06f;
        car.brake = 0.02f;
        car.hp = 140;
        car.nitro = 3;
        car.price = 180000;
        carList.Add(car);

        car = new CarData();
        car.id = 6;
        car.carName = "Car7";
        car.speed = 120;
        car.power = 0.06f;
        car.brake = 0.02f;
        car.hp = 145;
        car.nitro = 4;
        car.price = 200000;
        carList.Add(car);

        car = new CarData();
        car.id = 7;
        car.carName = "Car8";
        car.speed = 120;
        car.power = 0.055f;
        car.brake = 0.015f;
        car.hp = 150;
        car.nitro = 5;
        car.price = 250000;
        carList.Add(car);

        car = new CarData();
        car.id = 8;
        car.carName = "Car9";
        car.speed = 120;
        car.power = 0.045f;
        car.brake = 0.015f;
        car.hp = 150;
        car.nitro = 6;
        car.price = 350000;
        carList.Add(car);

        car = new CarData();
        car.id = 9;
        car.carName = "Car10";
        car.speed = 120;
        car.power = 0.04f;
        car.brake = 0.01f;
        car.hp = 155;
        car.nitro = 8;
        car.price = 500000;
        carList.Add(car);
    }

    public CarData GetCarData(int _id) {
        // Ids happen to match list positions, but the lookup compares the id field, so list order
        // does not matter.
        foreach (CarData car in carList) {
            if(car.id == _id)
            {
                return car;
            }
        }

        // Fallback for unknown ids. For example, GetCarData(12) yields a record with id 0 and
        // Car1's stats, which looks the same as a real Car1 lookup.
        CarData newCar = new CarData();
        newCar.id = 0;
        newCar.carName = "Car1";
        newCar.speed = 100;
        newCar.power = 0.1f;
        newCar.brake = 0.03f;
        newCar.hp = 100;
        newCar.nitro = 0;
        newCar.price = 15000;

        return newCar;
    }

    /// <summary>
    /// As a value type, every record handed out from carList or GetCarData is a copy, so a caller's
    /// edits never change the catalogue.
    /// </summary>
    public struct CarData {
        public int id;
        public int speed;
        public string carName;
        public float power;
        public float brake;
        public int hp;
        public int nitro;
        public int price;
    }    
}
