UPDATE Devices SET Active = 1
