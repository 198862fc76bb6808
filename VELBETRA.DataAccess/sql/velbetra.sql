-- The vehicle-repair ledger (connection string "VELBETRA") on MariaDB: the tables and the stored
-- procedures that VELBETRA.DataAccess calls, one user to start with (password 123456) and two shops.
CREATE TABLE users (usercode VARCHAR(20) PRIMARY KEY, username VARCHAR(50), comcode VARCHAR(20), comname VARCHAR(100), password VARCHAR(50), role VARCHAR(2), phone VARCHAR(30), mobilephone VARCHAR(30));
CREATE TABLE backshops (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100));
CREATE TABLE items (id INT AUTO_INCREMENT PRIMARY KEY, bbxr VARCHAR(50), bdh VARCHAR(50), cx VARCHAR(50), cph VARCHAR(20), bz VARCHAR(200), cxsj DATE, cjsj DATE, gsf DECIMAL(10,2), clf DECIMAL(10,2), dsy VARCHAR(50), dsz VARCHAR(50), xldd VARCHAR(100));

INSERT INTO users VALUES ('0001', '王五', '01', '理赔中心', '123456', '0', NULL, '13900000000');
INSERT INTO backshops (name) VALUES ('东风修理厂'), ('城南汽修');

DELIMITER //
CREATE PROCEDURE GetUserByCode(usercode VARCHAR(20))
  SELECT users.usercode, username, comcode, comname, password, role, phone, mobilephone FROM users WHERE users.usercode = usercode//

CREATE PROCEDURE ChangePWD(usercode VARCHAR(20), oldpwd VARCHAR(50), newpwd VARCHAR(50), OUT result INT)
BEGIN
  SELECT COUNT(*) INTO result FROM users WHERE users.usercode = usercode AND password = oldpwd;
  UPDATE users SET password = newpwd WHERE users.usercode = usercode AND password = oldpwd;
END//

CREATE PROCEDURE GetBackshops()
  SELECT id, name FROM backshops ORDER BY id//

CREATE PROCEDURE InsertItem(bbxr VARCHAR(50), bdh VARCHAR(50), cx VARCHAR(50), cph VARCHAR(20), bz VARCHAR(200), cxsj DATE, cjsj DATE, gsf DECIMAL(10,2), clf DECIMAL(10,2), dsy VARCHAR(50), dsz VARCHAR(50), xldd VARCHAR(100))
  INSERT INTO items (bbxr, bdh, cx, cph, bz, cxsj, cjsj, gsf, clf, dsy, dsz, xldd) VALUES (bbxr, bdh, cx, cph, bz, cxsj, cjsj, gsf, clf, dsy, dsz, xldd)//

CREATE PROCEDURE UpdateItem(id INT, xldd VARCHAR(100), isNew INT, OUT result INT)
BEGIN
  IF isNew = 1 THEN
    INSERT INTO backshops (name) VALUES (xldd);
  END IF;
  SELECT COUNT(*) INTO result FROM items WHERE items.id = id;
  UPDATE items SET items.xldd = xldd WHERE items.id = id;
END//

CREATE PROCEDURE UpdateBackshop(id INT, xldd VARCHAR(100))
  UPDATE items SET items.xldd = xldd WHERE items.id = id//

CREATE PROCEDURE GetSum(kssj DATE, jssj DATE)
  SELECT xldd, COUNT(*) AS num, SUM(gsf) AS gsf, SUM(clf) AS clf FROM items
  WHERE cxsj BETWEEN kssj AND jssj GROUP BY xldd ORDER BY xldd//

CREATE PROCEDURE GetDetail(xldd VARCHAR(100), kssj DATE, jssj DATE)
  SELECT * FROM items WHERE items.xldd = xldd AND cxsj BETWEEN kssj AND jssj ORDER BY id//
DELIMITER ;
